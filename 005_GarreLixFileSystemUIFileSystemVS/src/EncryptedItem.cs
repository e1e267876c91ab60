/*
 * Wraps a FileEntry9 database record as a WPF dependency object, so that views can bind to its
 * file fields and browse the record's related collections. Setting DataContext subscribes to the
 * record and copies its fields into dependency properties. Later record changes come back through
 * OnEntityPropertyChanged and ForwardPropertyChanged. Edits made through the dependency properties
 * are pushed into the record by their change callbacks, via the CLR setters, which also raise the
 * shared dirty flag. Every read and write is run on the item's Dispatcher, and four related
 * collections are built lazily and reached by caption through Filters and the Select, Search and
 * Resolve families.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Data.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region EncryptedItem — view model
    public partial class EncryptedItem : FileItemView, IDocumentEntity, INotifyPropertyChanging,
        INotifyPropertyChanged
    {
        #region Inner Entity

        /// <summary>
        /// The ImageItem whose Document supplies PrefetchCount and CurrentPageIndex to the
        /// parameterless Load and BeginLoad overloads. When it or its Document is null, those
        /// overloads pass 20 and 50 instead.
        /// </summary>
        ImageItem _page = null;
        /// <summary>
        /// Created once in the constructor and kept, so the same delegate instance is used for
        /// every += and -= on a record's PropertyChanged.
        /// </summary>
        PropertyChangedEventHandler _delChanged = null;
        /// <summary>
        /// The attached record. It stays null until DataContext receives a FileEntry9, either
        /// directly or through the lazy lookup by _key.
        /// </summary>
        Data.FileSystemVShellDB.FileEntry9 _entity = null;
        /// <summary>
        /// Raised while OnEntityChanged clears the dependency properties. While it is set, the
        /// DataContext getter skips its lookup by key.
        /// </summary>
        bool _disableAttached = false;
        /// <summary>
        /// Key passed to ParentContextRef.FindByKey whenever a read finds no record attached yet.
        /// </summary>
        string _key = null;
        /// <summary>
        /// Backing delegates for the custom event accessors below. The Raise methods and the
        /// forwarding code invoke these fields directly, not through the events.
        /// </summary>
        PropertyChangingEventHandler _propertyChanging = null;
        PropertyChangedEventHandler _propertyChanged = null;

        /// <summary>
        /// Only prepares the record-change handler. With no record attached, reads of the fields
        /// fall back to the dependency property values until a record is set.
        /// </summary>
        public EncryptedItem()
        {
            _delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
        }

        /// <summary>
        /// Routes the argument through the DataContext setter, which keeps it only when it is a
        /// FileEntry9.
        /// </summary>
        public EncryptedItem(IFileEntry entity) : this()
        {
            DataContext = entity;
        }

        /// <summary>
        /// The full flag of GetDisplayName has no effect on the result; both paths return the base
        /// display name.
        /// </summary>
        public override string DisplayName
        {
            get { return GetDisplayName(true); }
        }

        private string GetDisplayName(bool full)
        {
            return base.DisplayName;
        }

        public ImageItem page
        {
            get { return _page; }
            set { _page = value; }
        }

        public override IFileEntry DataContext
        {
            // Reading this property can attach a record as a side effect. Many callers rely on
            // that, including every dependency-property callback at the end of the class.
            get
            {
                // Lazy attach: when no record is held and clearing is not in progress, the record
                // is looked up by _key and attached through the setter, which also copies its
                // fields. If ParentContextRef is null or the lookup finds nothing, null is
                // returned and the next read tries again.
                if (_entity == null && !this._disableAttached)
                {
                    IFileEntry value = ParentContextRef?.FindByKey(_key);
                    if (value != null) this.DataContext = value;
                }

                return _entity;
            }
            set
            {
                // Reassigning the record already held does nothing. The handler is not subscribed
                // twice and the fields are not copied again.
                if (value == this._entity)
                {
                    return;
                }

                // The handler is removed from the old record only when the new value is null or
                // another FileEntry9. This matches the two branches below that drop or replace
                // _entity.
                if (this._entity != null && (value == null || value is Data.FileSystemVShellDB.FileEntry9)) this._entity.PropertyChanged -= this._delChanged;
                // A null assignment only drops the reference. OnEntityChanged is not called, so
                // the dependency properties keep the values last copied from the record.
                if (value == null) this._entity = null;

                // Only FileEntry9 records are attached. Null releases the old record; any other
                // value keeps the old record and its handler as they were.
                if (value is Data.FileSystemVShellDB.FileEntry9)
                {
                    _entity = value as Data.FileSystemVShellDB.FileEntry9;
                    if (_entity != null) _entity.PropertyChanged += this._delChanged;
                    // OnEntityChanged sets _entity again from the same value and then copies all
                    // of the record's fields into the view.
                    OnEntityChanged(_entity);
                }
            }
        }

        /// <summary>
        /// Runs the base handling first, then either copies every field of a FileEntry9 into its
        /// dependency property or clears them all. Both paths finish by setting IsInitializing to
        /// false.
        /// </summary>
        protected override void OnEntityChanged(IFileEntry value)
        {
            System.Threading.SendOrPostCallback setFields;
            base.OnEntityChanged(value);

            // The field is derived from the argument here. A call with a value that is not a
            // FileEntry9 leaves _entity null and takes the clearing branch.
            this._entity = value as Data.FileSystemVShellDB.FileEntry9;

            if (this._entity != null)
            {
                // Each SetValue fires that property's change callback, which runs the CLR setter.
                // The setter compares against the record and skips equal values. For example,
                // copying FileName "a.txt" calls item.FileName = "a.txt", finds the record already
                // holds "a.txt", and marks nothing dirty.
                setFields = delegate(object v)
                {
                    SetValue(FileNameProperty, this._entity.FileName);
                    SetValue(FileExtensionProperty, this._entity.FileExtension);
                    SetValue(MimeTypeProperty, this._entity.MimeType);
                    SetValue(ScaleXProperty, this._entity.ScaleX);
                    SetValue(CommentProperty, this._entity.Comment);
                    SetValue(OwnerProperty, this._entity.Owner2);
                    // The description is copied only when the record reports HasDescription and
                    // the text differs from the current property value. Otherwise the property
                    // keeps what it has.
                    if (this.HasDescription)
                    {
                        if ((string)GetValue(DescriptionProperty2) != this._entity.Description3)
                            SetValue(DescriptionProperty2, this._entity.Description3);
                    }
                    SetValue(Tag2Property, this._entity.Tag2);
                    if (this.HasThumbnail)
                    {
                        // While copyingThumbnail is true, the Thumbnail callback returns at once,
                        // so the decoded image is not passed back through the setter and
                        // re-encoded.
                        copyingThumbnail = true;
                        // BitmapSource values are compared by reference. The record bytes are
                        // decoded once for the test and again for the value stored. A null or
                        // undecodable byte array decodes to null, because ToBitmapSource returns
                        // null in both cases.
                        if ((BitmapSource)GetValue(ThumbnailProperty) !=
                            ToBitmapSource(this._entity.Thumbnail !=
                            null ? this._entity.Thumbnail.ToArray() : null))
                            SetValue(ThumbnailProperty,
                                ToBitmapSource(this._entity.Thumbnail != null ?
                                this._entity.Thumbnail.ToArray() : null));
                        copyingThumbnail = false;
                    }
                    SetValue(ScaleYProperty, this._entity.ScaleY);
                    // The label follows the same rule as the description: it is copied only when
                    // HasLabel is true and the text differs.
                    if (this.HasLabel)
                    {
                        if ((string)GetValue(LabelProperty) !=
                            this._entity.Label)
                            SetValue(LabelProperty, this._entity.Label);
                    }
                    SetValue(OpacityProperty, this._entity.Opacity);
                };

                // Dispatcher.Invoke blocks until the delegate has run on the dispatcher's thread,
                // so every field is set before IsInitializing is changed below. The one-element
                // array fills the callback's unused argument with null.
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(setFields, DispatcherPriority.Background, new object[1]);
                else setFields(null);
            }
            else
            {
                setFields = delegate(object v)
                {
                    // Each ClearValue fires the property's callback, which reads item.DataContext.
                    // With this flag set, that read does not look the record up by key, so the
                    // clearing does not reattach a record and re-enter this method.
                    _disableAttached = true;
                    this.ClearValue(FileNameProperty);
                    this.ClearValue(FileExtensionProperty);
                    this.ClearValue(MimeTypeProperty);
                    this.ClearValue(ScaleXProperty);
                    this.ClearValue(CommentProperty);
                    this.ClearValue(OwnerProperty);
                    this.ClearValue(DescriptionProperty2);
                    this.ClearValue(Tag2Property);
                    this.ClearValue(ThumbnailProperty);
                    this.ClearValue(ScaleYProperty);
                    this.ClearValue(LabelProperty);
                    this.ClearValue(OpacityProperty);
                    _disableAttached = false;
                };

                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(setFields, DispatcherPriority.Background, new object[1]);
                else setFields(null);

            }

            // Runs after the copy or clear. IsDirty2 is reached through the type and shared by every
            // item, so it is left as is because other items may have raised it.
            IsInitializing = false;
        }
        #endregion

        #region PropertyChanging
        /// <summary>
        /// Lock-free subscription. The combined delegate is published with
        /// Interlocked.CompareExchange, and the loop retries if another thread changed the field
        /// between the read and the swap.
        /// </summary>
        public override event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler handler = this._propertyChanging;
                PropertyChangingEventHandler handler2;
                do
                {
                    handler2 = handler;
                    PropertyChangingEventHandler handler3 = (PropertyChangingEventHandler)
                        Delegate.Combine(handler2, value);
                    // CompareExchange returns the value the field held before the call. If that
                    // differs from handler2, another thread updated the list first, so the loop
                    // combines again with the newer list.
                    handler = Interlocked.CompareExchange(ref this._propertyChanging, handler3, handler2);
                }
                while (handler != handler2);
            }
            // Removal uses the same compare-and-swap loop. Removing a handler that is not in the
            // list yields the same list, so the loop ends after its first pass.
            remove
            {
                PropertyChangingEventHandler handler = this._propertyChanging;
                PropertyChangingEventHandler handler2;
                do
                {
                    handler2 = handler;
                    PropertyChangingEventHandler handler3 = (PropertyChangingEventHandler)
                        Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange(ref this._propertyChanging, handler3, handler2);
                }
                while (handler != handler2);
            }
        }
        #endregion

        #region PropertyChanged
        /// <summary>
        /// Same compare-and-swap scheme as PropertyChanging, applied to the field that the
        /// forwarding code and RaisePropertyChanged invoke.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = this._propertyChanged;
                PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler)
                        Delegate.Combine(handler2, value);
                    handler = Interlocked.CompareExchange(ref this._propertyChanged, handler3, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                PropertyChangedEventHandler handler = this._propertyChanged;
                PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler)
                        Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange(ref this._propertyChanged, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// One shared args instance is handed to every PropertyChanging listener, so listeners
        /// never receive a specific property name from this class.
        /// </summary>
        private static PropertyChangingEventArgs EmptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

        /// <summary>
        /// Invokes the backing field directly. Nothing is raised while no handler is subscribed.
        /// </summary>
        protected override void RaisePropertyChanging()
        {
            if (this._propertyChanging != null)
            {
                this._propertyChanging(this, EmptyChangingArgs);
            }
        }

        /// <summary>
        /// Unlike the changing notification, a new args object is built for each call and carries
        /// the given property name.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Event Processing

        /// <summary>
        /// Handles change notifications from the attached record. If the record's IsDeferred flag
        /// is set, the event goes straight to this item's listeners with the record as sender, and
        /// no dependency property is touched. The callbacks and the Description3, Thumbnail and
        /// Label getters raise that flag around their own record access, and this path keeps those
        /// accesses from syncing back into the view.
        /// </summary>
        void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IFileEntry p = sender as IFileEntry;

            if (((RecordBase)p).IsDeferred)
            {
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(sender, e);
                }
            }
            else
            {
                // The base class handles the event first. The unqualified call then dispatches to
                // the override below, which syncs this class's own fields and re-raises the event.
                base.ForwardPropertyChanged(p, e);
                ForwardPropertyChanged(p, e);
            }
        }

        /// <summary>
        /// Maps one changed record property, by name, to its dependency property and sets that
        /// property only when the value differs. The event is then re-raised with the record as
        /// sender. Values are read from _entity rather than from the entity argument. The whole
        /// body runs synchronously on the dispatcher thread.
        /// </summary>
        protected override void ForwardPropertyChanged(IFileEntry entity, PropertyChangedEventArgs e)
        {
            #region DataEntity PropertyChanged Processing

            System.Threading.SendOrPostCallback todo = delegate(object v)
            {
                // String comparison is by value. An unchanged value skips SetValue, so the
                // property callback, which writes back into the record, does not run.
                if (e.PropertyName == "FileName")
                {
                    if ((string)GetValue(FileNameProperty) != _entity.FileName)
                        SetValue(FileNameProperty, _entity.FileName);
                }
                else if (e.PropertyName == "FileExtension")
                {
                    if ((string)GetValue(FileExtensionProperty) != _entity.FileExtension)
                        SetValue(FileExtensionProperty, _entity.FileExtension);
                }
                else if (e.PropertyName == "MimeType")
                {
                    if ((string)GetValue(MimeTypeProperty) != _entity.MimeType)
                        SetValue(MimeTypeProperty, _entity.MimeType);
                }
                else if (e.PropertyName == "ScaleX")
                {
                    // Two nullable doubles differ when their HasValue flags differ or their values
                    // differ. For example, null against 0.0 gives 0 == 0 from GetValueOrDefault,
                    // but HasValue false against true, so SetValue runs.
                    double? scaleXPropertyValue = (double?)GetValue(ScaleXProperty);
                    double? scaleXMemberValue = _entity.ScaleX;
                    if ((scaleXPropertyValue.GetValueOrDefault() != scaleXMemberValue.GetValueOrDefault()) ||
                        (scaleXPropertyValue.HasValue != scaleXMemberValue.HasValue))
                        SetValue(ScaleXProperty, _entity.ScaleX);
                }
                else if (e.PropertyName == "Comment")
                {
                    if ((string)GetValue(CommentProperty) != _entity.Comment)
                        SetValue(CommentProperty, _entity.Comment);
                }
                else if (e.PropertyName == "Owner2")
                {
                    // The record's Owner2 member is stored in OwnerProperty. Only the registered
                    // name of that dependency property matches the record member.
                    if ((string)GetValue(OwnerProperty) != _entity.Owner2)
                        SetValue(OwnerProperty, _entity.Owner2);
                }
                else if (e.PropertyName == "Description3")
                {
                    // The Description3 member maps to DescriptionProperty2. This path does not
                    // check HasDescription, unlike the copy made in OnEntityChanged.
                    if ((string)GetValue(DescriptionProperty2) != _entity.Description3)
                        SetValue(DescriptionProperty2, _entity.Description3);
                }
                else if (e.PropertyName == "Tag2")
                {
                    if ((string)GetValue(Tag2Property) != _entity.Tag2)
                        SetValue(Tag2Property, _entity.Tag2);
                }
                else if (e.PropertyName == "Thumbnail")
                {
                    // Both values are BitmapSource references. A null record image against a null
                    // property skips the set, while a freshly decoded image is a distinct object
                    // and so is stored.
                    BitmapSource thumbnailPropertyValue = (BitmapSource)GetValue(ThumbnailProperty);
                    BitmapSource thumbnailBitmapSource = ToBitmapSource(_entity.Thumbnail != null ? _entity.Thumbnail.ToArray() : null);
                    // Guards the Thumbnail callback for the duration of this SetValue, so the
                    // image taken from the record is not written back to it.
                    copyingThumbnail = true;
                    if (!(thumbnailPropertyValue == thumbnailBitmapSource))
                        SetValue(ThumbnailProperty, ToBitmapSource(_entity.Thumbnail != null ? _entity.Thumbnail.ToArray() : null));
                    copyingThumbnail = false;
                }
                else if (e.PropertyName == "ScaleY")
                {
                    double? scaleYPropertyValue = (double?)GetValue(ScaleYProperty);
                    double? scaleYMemberValue = _entity.ScaleY;
                    if ((scaleYPropertyValue.GetValueOrDefault() != scaleYMemberValue.GetValueOrDefault()) ||
                        (scaleYPropertyValue.HasValue != scaleYMemberValue.HasValue))
                        SetValue(ScaleYProperty, _entity.ScaleY);
                }
                else if (e.PropertyName == "Label")
                {
                    if ((string)GetValue(LabelProperty) != _entity.Label)
                        SetValue(LabelProperty, _entity.Label);
                }
                else if (e.PropertyName == "Opacity")
                {
                    double? opacityPropertyValue = (double?)GetValue(OpacityProperty);
                    double? opacityMemberValue = _entity.Opacity;
                    if ((opacityPropertyValue.GetValueOrDefault() != opacityMemberValue.GetValueOrDefault()) ||
                        (opacityPropertyValue.HasValue != opacityMemberValue.HasValue))
                        SetValue(OpacityProperty, _entity.Opacity);
                }

                // Runs for every property name, including names matched by none of the branches
                // above, so listeners see all record changes.
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(entity, e);
                }
            };

            // A call from a worker thread blocks until the sync and the re-raise have both
            // finished on the dispatcher thread.
            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, new object[1]);
            else todo(null);
            #endregion
        }
        #endregion

        #region EncryptedItem — initializer

        #region Factory Methods


        /// <summary>
        /// Same as Create(false): the item is built around a new FileImage2 record.
        /// </summary>
        public static EncryptedItem Create()
        {
            return Create(false);
        }

        /// <summary>
        /// With withoutEntity false, the method throws unless FileSystemSyncView.IsEnabled is true.
        /// It then wraps a new FileImage2, which the DataContext setter keeps only if it is a
        /// FileEntry9, and marks the item not visible and not editable. With true, it returns an
        /// item with no record. Both paths leave IsInitializing true.
        /// </summary>
        public static EncryptedItem Create(bool withoutEntity)
        {
            EncryptedItem _this = null;

            if (!withoutEntity) { if (!FileSystemSyncView.IsEnabled) throw new Exception(""); _this = new EncryptedItem(new Data.FileSystemVShellDB.FileImage2()); _this.IsVisible = false; _this.IsEditable = false; } else _this = new EncryptedItem();

            if (_this != null)
            {
                _this.IsInitializing = true;
            }

            return _this;
        }

        #endregion

        #region Initializers


        /// <summary>
        /// Both load hooks are overridden with empty bodies, so whatever the base does in them is
        /// not run for this item.
        /// </summary>
        public override void BeginLoad()
        {
        }

        public override void EndLoad()
        {
        }

        #endregion

        #endregion

        #region EncryptedItem — properties

        public string FileName
        {
            get
            {
                // When the item is editable, the value comes from the record, and the record is
                // looked up by _key first if none is attached. When the item is not editable, or
                // no record is found, the dependency property value is returned instead.
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    if (this.IsEditable)
                    {
                        if (this._entity == null)
                        {
                            IFileEntry allentity = this.ParentContextRef?.FindByKey(this._key);
                            if (allentity != null) this.DataContext = allentity;
                        }
                        if (this._entity != null) return this._entity.FileName;
                    }
                    return (string)GetValue(FileNameProperty);
                };
                // Reads from other threads block on Dispatcher.Invoke at Background priority. The
                // delegate's return value is cast to the property type.
                if (!this.Dispatcher.CheckAccess())
                return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (string)read(null);
            }
            set
            {
                // Writes only when the value differs from the record. A change sets IsInitializing
                // and the static FileItemView.IsDirty2, which is shared by every item. A record
                // must already be attached, because the comparison reads _entity directly.
                System.Threading.SendOrPostCallback todo = delegate(object v)
                {
                    if (this._entity.FileName != value)
                    {
                        this._entity.FileName = value;
                        this.IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                // The value is also passed as the callback argument, but the delegate uses the
                // captured value, not v.
                if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, value);
                else todo(value);
            }
        }

        public string FileExtension
        {
            get
            {
                // Same read path as FileName: the record when editable and found, otherwise
                // FileExtensionProperty.
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    if (this.IsEditable)
                    {
                        if (this._entity == null)
                        {
                            IFileEntry allentity = this.ParentContextRef?.FindByKey(this._key);
                            if (allentity != null) this.DataContext = allentity;
                        }
                        if (this._entity != null) return (string)this._entity.FileExtension;
                    }
                    return (string)GetValue(FileExtensionProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (string)read(null);
            }
            set
            {
                // Compares and writes the record's FileExtension. A change marks this item as
                // initializing and raises the shared dirty flag.
                System.Threading.SendOrPostCallback todo = delegate(object v)
                {
                    if (this._entity.FileExtension != value)
                    {
                        this._entity.FileExtension = value;
                        this.IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, value);
                else todo(value);
            }
        }

        public string MimeType
        {
            get
            {
                // Reads MimeType from the record when the item is editable, resolving it by key if
                // needed, and otherwise from MimeTypeProperty.
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    if (this.IsEditable)
                    {
                        if (this._entity == null)
                        {
                            IFileEntry allentity = this.ParentContextRef?.FindByKey(this._key);
                            if (allentity != null) this.DataContext = allentity;
                        }
                        if (this._entity != null) return (string)this._entity.MimeType;
                    }
                    return (string)GetValue(MimeTypeProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (string)read(null);
            }
            set
            {
                // A changed MIME type is written to the record and raises the shared dirty flag.
                // An equal value leaves every flag alone.
                System.Threading.SendOrPostCallback todo = delegate(object v)
                {
                    if (this._entity.MimeType != value)
                    {
                        this._entity.MimeType = value;
                        this.IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, value);
                else todo(value);
            }
        }

        public double? ScaleX
        {
            get
            {
                // Same resolution as the string fields. The nullable result is returned unchanged,
                // so null means the record, or the property, has no scale.
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    if (this.IsEditable)
                    {
                        if (this._entity == null)
                        {
                            IFileEntry allentity = this.ParentContextRef?.FindByKey(this._key);
                            if (allentity != null) this.DataContext = allentity;
                        }
                        if (this._entity != null) return (double?)this._entity.ScaleX;
                    }
                    return (double?)GetValue(ScaleXProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                return (double?)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (double?)read(null);
            }
            set
            {
                System.Threading.SendOrPostCallback todo = delegate(object v)
                {
                    // Change test for nullables. Null to 2.0 differs by HasValue. 2.0 to 2.0
                    // passes both checks and is skipped. Null to null is skipped because
                    // value.HasValue is false, so Value is never read.
                    if ((this._entity.ScaleX.HasValue != value.HasValue) || (value.HasValue && this._entity.ScaleX.Value != value.Value))
                    {
                        this._entity.ScaleX = value;
                        this.IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, value);
                else todo(value);
            }
        }

        public string Comment
        {
            get
            {
                // Reads follow the same rule as the other fields. The record's Comment reaches the
                // view only through this getter and the copies made into CommentProperty.
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    if (this.IsEditable)
                    {
                        if (this._entity == null)
                        {
                            IFileEntry allentity = this.ParentContextRef?.FindByKey(this._key);
                            if (allentity != null) this.DataContext = allentity;
                        }
                        if (this._entity != null) return (string)this._entity.Comment;
                    }
                    return (string)GetValue(CommentProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (string)read(null);
            }
            // Assignments to this property are discarded, so the record's Comment cannot be
            // changed through this item.
            set
            {
            }
        }

        public string Owner2
        {
            get
            {
                // Returns the record's Owner2 when editable, otherwise the value held in
                // OwnerProperty.
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    if (this.IsEditable)
                    {
                        if (this._entity == null)
                        {
                            IFileEntry allentity = this.ParentContextRef?.FindByKey(this._key);
                            if (allentity != null) this.DataContext = allentity;
                        }
                        if (this._entity != null) return (string)this._entity.Owner2;
                    }
                    return (string)GetValue(OwnerProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (string)read(null);
            }
            set
            {
                // Writes Owner2 into the record when it differs. A change raises IsInitializing
                // and the shared dirty flag.
                System.Threading.SendOrPostCallback todo = delegate(object v)
                {
                    if (this._entity.Owner2 != value)
                    {
                        this._entity.Owner2 = value;
                        this.IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, value);
                else todo(value);
            }
        }


        public string Description3
        {
            get
            {
                // Until IsDescriptionLoading is set, an editable read goes to the record with
                // IsDeferred raised, copies a non-null value into DescriptionProperty2, and sets
                // IsDescriptionLoading from HasDescription. Unlike the simpler fields, this branch
                // does not look the record up by key and needs _entity attached.
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    if (this.IsEditable && !this.IsDescriptionLoading)
                    {

                        ((RecordBase)this._entity).IsDeferred = true;
                        if (this._entity.Description3 != null)
                        {
                            string value = this._entity.Description3;
                            IsDescriptionLoading = HasDescription;
                            // If this SetValue changes the property, its callback runs the setter
                            // below. The setter also sets IsDescriptionLoading to true, even
                            // though it was just set from HasDescription.
                            SetValue(DescriptionProperty2, value);
                            ((RecordBase)this._entity).IsDeferred = false;
                            return value;
                        }
                        else {
                            ((RecordBase)this._entity).IsDeferred = false;
                            IsDescriptionLoading = HasDescription;
                            return null;
                        }
                    }
                    else if (this.IsEditable && this._entity != null) return (string)this._entity.Description3;
                    return (string)GetValue(DescriptionProperty2);
                };
                if (!this.Dispatcher.CheckAccess())
                return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (string)read(null);
            }
            set
            {
                System.Threading.SendOrPostCallback todo = delegate(object v)
                {
                    if (this._entity.Description3 != value)
                    {
                        this._entity.Description3 = value;
                        this.IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                    // Set even when the text is unchanged, so any read after an assignment skips
                    // the deferred branch above.
                    this.IsDescriptionLoading = true; 
                };
                if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, value);
                else todo(value);
            }
        }

        bool _isDescriptionLoading = false;
        /// <summary>
        /// Decides which branch the Description3 getter takes. It is set by that getter and by its
        /// setter, and nothing in this class clears it again.
        /// </summary>
        public bool IsDescriptionLoading
        {
            get { return this._isDescriptionLoading; }
            set { this._isDescriptionLoading = value; }
        }

        /// <summary>
        /// Passes through to the record. It reads false and drops writes while no record is
        /// attached.
        /// </summary>
        public bool HasDescription
        {
            get { return (this._entity != null) ? this._entity.HasDescription : default(bool); }
            set { if (this._entity != null) { this._entity.HasDescription = value; } }
        }

        public string Tag2
        {
            get
            {
                // Reads Tag2 from the record when editable and resolvable, and from Tag2Property
                // otherwise.
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    if (this.IsEditable)
                    {
                        if (this._entity == null)
                        {
                            IFileEntry allentity = this.ParentContextRef?.FindByKey(this._key);
                            if (allentity != null) this.DataContext = allentity;
                        }
                        if (this._entity != null) return (string)this._entity.Tag2;
                    }
                    return (string)GetValue(Tag2Property);
                };
                if (!this.Dispatcher.CheckAccess())
                return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (string)read(null);
            }
            set
            {
                // Changes to Tag2 reach the record only when they differ from the stored value. A
                // change raises IsInitializing and the shared dirty flag.
                System.Threading.SendOrPostCallback todo = delegate(object v)
                {
                    if (this._entity.Tag2 != value)
                    {
                        this._entity.Tag2 = value;
                        this.IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, value);
                else todo(value);
            }
        }

        public BitmapSource Thumbnail
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    // Mirrors the Description3 getter, using ThumbnailDirty as its flag. The first
                    // editable read decodes the record bytes under IsDeferred, stores the image in
                    // ThumbnailProperty, and sets ThumbnailDirty from HasThumbnail. It needs
                    // _entity attached.
                    if (this.IsEditable && !this.ThumbnailDirty)
                    {
                        ((RecordBase)this._entity).IsDeferred = true;
                        if (this._entity.Thumbnail != null)
                        {
                            BitmapSource value = this.ToBitmapSource(this._entity.Thumbnail != null ? this._entity.Thumbnail.ToArray() : null);
                            this.ThumbnailDirty = this.HasThumbnail;
                            SetValue(ThumbnailProperty, value);
                            ((RecordBase)this._entity).IsDeferred = false;
                            return value;
                        }
                        else {
                            ((RecordBase)this._entity).IsDeferred = false;
                            this.ThumbnailDirty = this.HasThumbnail;
                            return null;
                        }
                    }
                    else if (this.IsEditable && this._entity != null) return this.ToBitmapSource(this._entity.Thumbnail != null ? this._entity.Thumbnail.ToArray() : null);
                    return (BitmapSource)GetValue(ThumbnailProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                return (BitmapSource)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (BitmapSource)read(null);
            }
            set
            {
                System.Threading.SendOrPostCallback todo = delegate(object v)
                {
                    // No equality check here: every assignment re-encodes the image as PNG (a
                    // null image stores null), replaces the stored bytes, and marks the item dirty.
                    this._entity.Thumbnail = value == null ? null : new Binary(this.ToImageBytes(value, "png"));
                    this.IsInitializing = true;
                    FileItemView.IsDirty2 = true;
                    // Marking ThumbnailDirty sends later editable reads to the branch that decodes
                    // the record bytes directly.
                    this.ThumbnailDirty = true;
                };
                if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, value);
                else todo(value);
            }
        }

        bool _thumbnailDirty = false;
        /// <summary>
        /// True only around the SetValue calls in OnEntityChanged and ForwardPropertyChanged. The
        /// Thumbnail callback returns early while it is set.
        /// </summary>
        bool copyingThumbnail = false;
        public bool ThumbnailDirty
        {
            get { return this._thumbnailDirty; }
            set { this._thumbnailDirty = value; }
        }

        /// <summary>
        /// Passes through to the record. It reads false with no record attached, and in that state
        /// the Thumbnail callback ignores edits on an editable item.
        /// </summary>
        public bool HasThumbnail
        {
            get { return (this._entity != null) ? this._entity.HasThumbnail : default(bool); }
            set { if (this._entity != null) { this._entity.HasThumbnail = value; } }
        }

        public double? ScaleY
        {
            get
            {
                // Same resolution as ScaleX, applied to the record's ScaleY.
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    if (this.IsEditable)
                    {
                        if (this._entity == null)
                        {
                            IFileEntry allentity = this.ParentContextRef?.FindByKey(this._key);
                            if (allentity != null) this.DataContext = allentity;
                        }
                        if (this._entity != null) return (double?)this._entity.ScaleY;
                    }
                    return (double?)GetValue(ScaleYProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                return (double?)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (double?)read(null);
            }
            set
            {
                System.Threading.SendOrPostCallback todo = delegate(object v)
                {
                    // Same nullable change test as ScaleX. For example, 1.5 to null differs by
                    // HasValue, so the record is updated and marked dirty.
                    if ((this._entity.ScaleY.HasValue != value.HasValue) || (value.HasValue && this._entity.ScaleY.Value != value.Value))
                    {
                        this._entity.ScaleY = value;
                        this.IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, value);
                else todo(value);
            }
        }

        public string Label
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    // Mirrors the Description3 getter, using IsLabelLoading and HasLabel. The
                    // first editable read copies the record's label into LabelProperty under
                    // IsDeferred, and it needs _entity attached.
                    if (this.IsEditable && !this.IsLabelLoading)
                    {

                        ((RecordBase)this._entity).IsDeferred = true;
                        if (this._entity.Label != null)
                        {
                            string value = this._entity.Label;
                            IsLabelLoading = HasLabel;
                            SetValue(LabelProperty, value);
                            ((RecordBase)this._entity).IsDeferred = false;
                            return value;
                        }
                        else {
                            ((RecordBase)this._entity).IsDeferred = false;
                            IsLabelLoading = HasLabel;
                            return null;
                        }
                    }
                    else if (this.IsEditable && this._entity != null) return (string)this._entity.Label;
                    return (string)GetValue(LabelProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (string)read(null);
            }
            set
            {
                System.Threading.SendOrPostCallback todo = delegate(object v)
                {
                    if (this._entity.Label != value)
                    {
                        this._entity.Label = value;
                        this.IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                    // Like the description setter, this sets the loading flag on every assignment,
                    // so the next read bypasses the deferred branch.
                    this.IsLabelLoading = true; 
                };
                if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, value);
                else todo(value);
            }
        }

        /// <summary>
        /// Controls which branch the Label getter takes. It is set by the getter and by the setter,
        /// and nothing in this class clears it again.
        /// </summary>
        bool _isLabelLoading = false;
        public bool IsLabelLoading
        {
            get { return this._isLabelLoading; }
            set { this._isLabelLoading = value; }
        }

        public bool HasLabel
        {
            // Passes through to the record. It is false with no record attached, and writes are
            // dropped in that state.
            get { return (this._entity != null) ? this._entity.HasLabel : default(bool); }
            set { if (this._entity != null) { this._entity.HasLabel = value; } }
        }

        public double? Opacity
        {
            get
            {
                // Resolves Opacity the same way as the scale values: from the record when
                // editable, otherwise from OpacityProperty.
                System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
                {
                    if (this.IsEditable)
                    {
                        if (this._entity == null)
                        {
                            IFileEntry allentity = this.ParentContextRef?.FindByKey(this._key);
                            if (allentity != null) this.DataContext = allentity;
                        }
                        if (this._entity != null) return (double?)this._entity.Opacity;
                    }
                    return (double?)GetValue(OpacityProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                return (double?)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                else return (double?)read(null);
            }
            set
            {
                System.Threading.SendOrPostCallback todo = delegate(object v)
                {
                    // A change is detected the same way as for ScaleX and ScaleY. Only a real
                    // change raises IsInitializing and the dirty flag.
                    if ((this._entity.Opacity.HasValue != value.HasValue) || (value.HasValue && this._entity.Opacity.Value != value.Value))
                    {
                        this._entity.Opacity = value;
                        this.IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(todo, DispatcherPriority.Background, value);
                else todo(value);
            }
        }

        /// <summary>
        /// Decodes bytes with WPF's ImageSourceConverter. Any exception, or a result that is not a
        /// BitmapSource, yields null, so callers treat a missing image and undecodable data alike.
        /// </summary>
        private BitmapSource ToBitmapSource(byte[] data)
        {
            System.Windows.Media.ImageSourceConverter converter = new System.Windows.Media.ImageSourceConverter();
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
        /// Encodes a single frame with the encoder named by codec. An unrecognised name falls to
        /// the default label, which shares the PNG case. For example, "webp" produces PNG bytes.
        /// </summary>
        private byte[] ToImageBytes(BitmapSource data, string codec)
        {
            BitmapEncoder encoder;
            switch (codec)
            {
                default: case "png": encoder = new PngBitmapEncoder(); break; case "gif": encoder = new GifBitmapEncoder(); break; case "jpeg": encoder = new JpegBitmapEncoder(); break; case "tiff": encoder = new TiffBitmapEncoder(); break; case "bmp": encoder = new BmpBitmapEncoder(); break;
            }
            encoder.Frames.Add(BitmapFrame.Create(data));
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            encoder.Save(memoryStream); return memoryStream.ToArray();
        }
        #endregion

        #region EncryptedItem — on-demand initializers

        /// <summary>
        /// Dispatcher passed to the most recent Begin call for any of the four collections. The End
        /// methods marshal onto it, so overlapping loads use whichever dispatcher was stored last.
        /// </summary>
        Dispatcher _loadDispatcher = null;

        /// <summary>
        /// After the base save, drops the cached collection for each saved kind and flags the
        /// record to reload it. A null kinds array counts as every kind. For example, kinds {
        /// RecordKind.Handlers } resets only _handlers and NeedsFileReload. DataContext must be a
        /// FileEntry9 for the matching branch.
        /// </summary>
        public override void Save(RecordKind[] kinds = null)
        {
            base.Save(kinds);
            if (kinds == null || kinds.Contains(RecordKind.Image))
            { this._customImageHandlers = null; (this.DataContext as Data.FileSystemVShellDB.FileEntry9).NeedsImageHandlersReload = true; }
            if (kinds == null || kinds.Contains(RecordKind.Handlers))
            { this._handlers = null; (this.DataContext as Data.FileSystemVShellDB.FileEntry9).NeedsFileReload = true; }
        }

        /// <summary>
        /// After the base discard, drops the handler caches and nulls the matching record
        /// collections, so the next access rebuilds them from the record. The Exifs and
        /// VectorGraphics caches are left as they are.
        /// </summary>
        public override void Discard()
        {
            base.Discard();
            this._customImageHandlers = null; (this.DataContext as Data.FileSystemVShellDB.FileEntry9).CustomImageHandlers = null;
            this._handlers = null; (this.DataContext as Data.FileSystemVShellDB.FileEntry9).Handlers = null;
        }

        #region CustomImageHandlers
        CustomImageHandler _customImageHandlers = null;
        /// <summary>
        /// Set by EndLoadCustomImageHandlers and reset at the start of each background load.
        /// </summary>
        bool _customImageHandlersLoaded = false;

        /// <summary>
        /// The first read loads the collection with the page's paging values. The setter only
        /// honours null, which drops the cache; any other value is ignored.
        /// </summary>
        public CustomImageHandler CustomImageHandlers
        {
            get { if (this._customImageHandlers == null) this.LoadCustomImageHandlers(); return this._customImageHandlers; }
            set { if (value == null) this._customImageHandlers = null; }
        }

        /// <summary>
        /// Takes page size and page index from page.Document when one is set, and otherwise passes
        /// 20 and 50. It never forces a refresh.
        /// </summary>
        public void LoadCustomImageHandlers()
        {
            if (this.page != null && this.page.Document != null) this.LoadCustomImageHandlers(this.page.Document.PrefetchCount, this.page.Document.CurrentPageIndex, false); else this.LoadCustomImageHandlers(20, 50, false);
        }

        /// <summary>
        /// Without Refresh, an existing cache is left untouched. Otherwise it creates the
        /// collection if needed, and when PrefetchCount differs from pageSize it sets both
        /// PrefetchCount and CacheSize to pageSize. It then sets the page index, flags a record
        /// reload on Refresh, binds the record's CustomImageHandlers, and calls Reload.
        /// </summary>
        public void LoadCustomImageHandlers(int pageSize, int pageIndex, bool Refresh)
        {
            if (!Refresh && this._customImageHandlers != null) return;

            if (this._customImageHandlers == null) this._customImageHandlers = new CustomImageHandler();
            if (this._customImageHandlers.PrefetchCount != pageSize)
            {
                this._customImageHandlers.PrefetchCount = pageSize;
                this._customImageHandlers.CacheSize = pageSize;
            }
            if (this._customImageHandlers.CurrentPageIndex != pageIndex) this._customImageHandlers.CurrentPageIndex = pageIndex;
            if (Refresh) (this.DataContext as Data.FileSystemVShellDB.FileEntry9).NeedsImageHandlersReload = true;
            this._customImageHandlers.FileEntries = (this.DataContext as Data.FileSystemVShellDB.FileEntry9).CustomImageHandlers;
            this._customImageHandlers.Reload();
        }

        /// <summary>
        /// Asynchronous form of the parameterless loader, taking the same paging values from
        /// page.Document or using 20 and 50.
        /// </summary>
        public IAsyncResult BeginLoadCustomImageHandlers(Dispatcher d, AsyncCallback callback, object state)
        {
            if (this.page != null && this.page.Document != null) return this.BeginLoadCustomImageHandlers(this.page.Document.PrefetchCount, this.page.Document.CurrentPageIndex, false, d, callback, state); else return this.BeginLoadCustomImageHandlers(20, 50, false, d, callback, state);
        }

        /// <summary>
        /// When the collection is cached and Refresh is false, the callback runs at once with a
        /// completed result carrying state, and null is returned instead of an IAsyncResult, so
        /// callers must allow for null. Otherwise it stores d and starts the worker through
        /// delegate BeginInvoke.
        /// </summary>
        public IAsyncResult BeginLoadCustomImageHandlers(int pageSize, int pageIndex, bool Refresh, Dispatcher d, AsyncCallback callback, object state)
        {
            if (!Refresh && this._customImageHandlers != null)
            {
                if (callback != null) { CompletedAsyncResult completed = new CompletedAsyncResult(); completed.AsyncState = state; callback(completed); } return null;
            }

            this._loadDispatcher = d;
            var async = new Action(delegate()
            {
                this._customImageHandlersLoaded = false;
                // Locks on this item, so two background loads on the same item run their setup one
                // at a time.
                lock (this)
                {
                    if (this._customImageHandlersLoaded)
                    {
                        var loaded = new CompletedAsyncResult(); loaded.AsyncState = state; this.EndLoadCustomImageHandlers(loaded, callback);
                    }
                    else
                    {
                        // The collection is created on d's thread by a blocking Invoke. It is then
                        // configured from the worker thread, with the same paging rules as the
                        // synchronous loader.
                        d.Invoke(new Action(delegate() { this._customImageHandlers = new CustomImageHandler(); }), null);
                        if (this._customImageHandlers.PrefetchCount != pageSize)
                        {
                            this._customImageHandlers.PrefetchCount = pageSize;
                            this._customImageHandlers.CacheSize = pageSize;
                        }
                        if (this._customImageHandlers.CurrentPageIndex != pageIndex) this._customImageHandlers.CurrentPageIndex = pageIndex;
                        if (Refresh) (this.DataContext as Data.FileSystemVShellDB.FileEntry9).NeedsImageHandlersReload = true;
                        this._customImageHandlers.FileEntries = (this.DataContext as Data.FileSystemVShellDB.FileEntry9).CustomImageHandlers;
                    }
                }
            });
            // Delegate BeginInvoke calls cb on the worker's thread when the setup finishes. cb
            // passes the worker's IAsyncResult on to EndLoadCustomImageHandlers together with the
            // caller's callback.
            var cb = new AsyncCallback(delegate(IAsyncResult ar) { this.EndLoadCustomImageHandlers(ar, callback); });
            return async.BeginInvoke(cb, state);
        }

        /// <summary>
        /// Marks the load done. If it is called off the stored dispatcher's thread, it re-enters
        /// itself there through a blocking Invoke and returns, so Reload and the caller's callback
        /// always run on that thread.
        /// </summary>
        public void EndLoadCustomImageHandlers(IAsyncResult result, AsyncCallback callback)
        {
            this._customImageHandlersLoaded = true;
            if (!this._loadDispatcher.CheckAccess())
            {
                this._loadDispatcher.Invoke(new AsyncInvoker(this.EndLoadCustomImageHandlers), new object[] { result, callback }); return;
            }
            this._customImageHandlers.Reload();
            if (callback != null) callback(result);
        }
        #endregion

        #region Handlers
        ShellDataQuery _handlers = null;
        /// <summary>
        /// Set by EndLoadHandlers and reset when each background handler load starts.
        /// </summary>
        bool _handlersLoaded = false;

        /// <summary>
        /// Loads on first read and accepts only null as an assignment, which clears the cache for
        /// the next read.
        /// </summary>
        public ShellDataQuery Handlers
        {
            get { if (this._handlers == null) this.LoadHandlers(); return this._handlers; }
            set { if (value == null) this._handlers = null; }
        }

        /// <summary>
        /// Uses the document's paging when page and its Document are set, and otherwise 20 and 50.
        /// </summary>
        public void LoadHandlers()
        {
            if (this.page != null && this.page.Document != null) this.LoadHandlers(this.page.Document.PrefetchCount, this.page.Document.CurrentPageIndex, false); else this.LoadHandlers(20, 50, false);
        }

        /// <summary>
        /// Same steps as LoadCustomImageHandlers, bound to the record's Handlers and using
        /// NeedsFileReload as the reload flag.
        /// </summary>
        public void LoadHandlers(int pageSize, int pageIndex, bool Refresh)
        {
            if (!Refresh && this._handlers != null) return;

            if (this._handlers == null) this._handlers = new ShellDataQuery();
            if (this._handlers.PrefetchCount != pageSize)
            {
                this._handlers.PrefetchCount = pageSize;
                this._handlers.CacheSize = pageSize;
            }
            if (this._handlers.CurrentPageIndex != pageIndex) this._handlers.CurrentPageIndex = pageIndex;
            if (Refresh) (this.DataContext as Data.FileSystemVShellDB.FileEntry9).NeedsFileReload = true;
            this._handlers.FileEntries = (this.DataContext as Data.FileSystemVShellDB.FileEntry9).Handlers;
            this._handlers.Reload();
        }

        /// <summary>
        /// Asynchronous counterpart of LoadHandlers, with the same choice of paging values.
        /// </summary>
        public IAsyncResult BeginLoadHandlers(Dispatcher d, AsyncCallback callback, object state)
        {
            if (this.page != null && this.page.Document != null) return this.BeginLoadHandlers(this.page.Document.PrefetchCount, this.page.Document.CurrentPageIndex, false, d, callback, state); else return this.BeginLoadHandlers(20, 50, false, d, callback, state);
        }

        /// <summary>
        /// Same flow as BeginLoadCustomImageHandlers: a cached collection completes the callback at
        /// once and returns null, and otherwise a worker builds and configures a ShellDataQuery
        /// bound to the record's Handlers.
        /// </summary>
        public IAsyncResult BeginLoadHandlers(int pageSize, int pageIndex, bool Refresh, Dispatcher d, AsyncCallback callback, object state)
        {
            if (!Refresh && this._handlers != null)
            {
                if (callback != null) { CompletedAsyncResult completed = new CompletedAsyncResult(); completed.AsyncState = state; callback(completed); } return null;
            }

            this._loadDispatcher = d;
            var async = new Action(delegate()
            {
                this._handlersLoaded = false;
                lock (this)
                {
                    if (this._handlersLoaded)
                    {
                        var loaded = new CompletedAsyncResult(); loaded.AsyncState = state; this.EndLoadHandlers(loaded, callback);
                    }
                    else
                    {
                        // Creates the query on d's thread, then sets its paging and record binding
                        // from the worker.
                        d.Invoke(new Action(delegate() { this._handlers = new ShellDataQuery(); }), null);
                        if (this._handlers.PrefetchCount != pageSize)
                        {
                            this._handlers.PrefetchCount = pageSize;
                            this._handlers.CacheSize = pageSize;
                        }
                        if (this._handlers.CurrentPageIndex != pageIndex) this._handlers.CurrentPageIndex = pageIndex;
                        if (Refresh) (this.DataContext as Data.FileSystemVShellDB.FileEntry9).NeedsFileReload = true;
                        this._handlers.FileEntries = (this.DataContext as Data.FileSystemVShellDB.FileEntry9).Handlers;
                    }
                }
            });
            var cb = new AsyncCallback(delegate(IAsyncResult ar) { this.EndLoadHandlers(ar, callback); });
            return async.BeginInvoke(cb, state);
        }

        /// <summary>
        /// Runs its second half on the stored dispatcher, so Reload of the handler query and the
        /// caller's callback happen on that thread.
        /// </summary>
        public void EndLoadHandlers(IAsyncResult result, AsyncCallback callback)
        {
            this._handlersLoaded = true;
            if (!this._loadDispatcher.CheckAccess())
            {
                this._loadDispatcher.Invoke(new AsyncInvoker(this.EndLoadHandlers), new object[] { result, callback }); return;
            }
            this._handlers.Reload();
            if (callback != null) callback(result);
        }
        #endregion

        #region Exifs
        FileListView12 _exifs = null;
        /// <summary>
        /// Set by EndLoadExifs and reset when each background Exif load starts.
        /// </summary>
        bool _exifsLoaded = false;

        /// <summary>
        /// Loads on first read. Assigning null drops the cache, and other values are ignored.
        /// </summary>
        public FileListView12 Exifs
        {
            get { if (this._exifs == null) this.LoadExifs(); return this._exifs; }
            set { if (value == null) this._exifs = null; }
        }

        public void LoadExifs()
        {
            if (this.page != null && this.page.Document != null) this.LoadExifs(this.page.Document.PrefetchCount, this.page.Document.CurrentPageIndex, false); else this.LoadExifs(20, 50, false);
        }

        /// <summary>
        /// Only creates the collection and sets its paging. Unlike the handler loaders, it binds no
        /// record data and does not call Reload, and Refresh only decides whether an existing cache
        /// is kept.
        /// </summary>
        public void LoadExifs(int pageSize, int pageIndex, bool Refresh)
        {
            if (!Refresh && this._exifs != null) return;

            if (this._exifs == null) this._exifs = new FileListView12();
            if (this._exifs.PrefetchCount != pageSize)
            {
                this._exifs.PrefetchCount = pageSize;
                this._exifs.CacheSize = pageSize;
            }
            if (this._exifs.CurrentPageIndex != pageIndex) this._exifs.CurrentPageIndex = pageIndex;
        }

        public IAsyncResult BeginLoadExifs(Dispatcher d, AsyncCallback callback, object state)
        {
            if (this.page != null && this.page.Document != null) return this.BeginLoadExifs(this.page.Document.PrefetchCount, this.page.Document.CurrentPageIndex, false, d, callback, state); else return this.BeginLoadExifs(20, 50, false, d, callback, state);
        }

        /// <summary>
        /// Same short-circuit and worker pattern as the other Begin methods. The worker creates a
        /// FileListView12 on d's thread and sets its paging.
        /// </summary>
        public IAsyncResult BeginLoadExifs(int pageSize, int pageIndex, bool Refresh, Dispatcher d, AsyncCallback callback, object state)
        {
            if (!Refresh && this._exifs != null)
            {
                if (callback != null) { CompletedAsyncResult completed = new CompletedAsyncResult(); completed.AsyncState = state; callback(completed); } return null;
            }

            this._loadDispatcher = d;
            var async = new Action(delegate()
            {
                this._exifsLoaded = false;
                lock (this)
                {
                    if (this._exifsLoaded)
                    {
                        var loaded = new CompletedAsyncResult(); loaded.AsyncState = state; this.EndLoadExifs(loaded, callback);
                    }
                    else
                    {
                        d.Invoke(new Action(delegate() { this._exifs = new FileListView12(); }), null);
                        if (this._exifs.PrefetchCount != pageSize)
                        {
                            this._exifs.PrefetchCount = pageSize;
                            this._exifs.CacheSize = pageSize;
                        }
                        if (this._exifs.CurrentPageIndex != pageIndex) this._exifs.CurrentPageIndex = pageIndex;
                    }
                }
            });
            var cb = new AsyncCallback(delegate(IAsyncResult ar) { this.EndLoadExifs(ar, callback); });
            return async.BeginInvoke(cb, state);
        }

        /// <summary>
        /// Reload of the Exif collection happens only here, on the stored dispatcher's thread,
        /// before the caller's callback.
        /// </summary>
        public void EndLoadExifs(IAsyncResult result, AsyncCallback callback)
        {
            this._exifsLoaded = true;
            if (!this._loadDispatcher.CheckAccess())
            {
                this._loadDispatcher.Invoke(new AsyncInvoker(this.EndLoadExifs), new object[] { result, callback }); return;
            }
            this._exifs.Reload();
            if (callback != null) callback(result);
        }
        #endregion

        #region VectorGraphics
        FileListView7 _vectorGraphics = null;
        /// <summary>
        /// Set by EndLoadVectorGraphics and reset when each background vector-graphics load starts.
        /// </summary>
        bool _vectorGraphicsLoaded = false;

        /// <summary>
        /// Loads lazily on first read. Only a null assignment has an effect, and it clears the
        /// cache.
        /// </summary>
        public FileListView7 VectorGraphics
        {
            get { if (this._vectorGraphics == null) this.LoadVectorGraphics(); return this._vectorGraphics; }
            set { if (value == null) this._vectorGraphics = null; }
        }

        public void LoadVectorGraphics()
        {
            if (this.page != null && this.page.Document != null) this.LoadVectorGraphics(this.page.Document.PrefetchCount, this.page.Document.CurrentPageIndex, false); else this.LoadVectorGraphics(20, 50, false);
        }

        /// <summary>
        /// Uses Offset and WindowSize where the other collections use PrefetchCount and CacheSize;
        /// both are set to pageSize when Offset differs. Like LoadExifs, it does not bind record
        /// data or call Reload.
        /// </summary>
        public void LoadVectorGraphics(int pageSize, int pageIndex, bool Refresh)
        {
            if (!Refresh && this._vectorGraphics != null) return;

            if (this._vectorGraphics == null) this._vectorGraphics = new FileListView7();
            if (this._vectorGraphics.Offset != pageSize)
            {
                this._vectorGraphics.Offset = pageSize;
                this._vectorGraphics.WindowSize = pageSize;
            }
            if (this._vectorGraphics.CurrentPageIndex != pageIndex) this._vectorGraphics.CurrentPageIndex = pageIndex;
        }

        public IAsyncResult BeginLoadVectorGraphics(Dispatcher d, AsyncCallback callback, object state)
        {
            if (this.page != null && this.page.Document != null) return this.BeginLoadVectorGraphics(this.page.Document.PrefetchCount, this.page.Document.CurrentPageIndex, false, d, callback, state); else return this.BeginLoadVectorGraphics(20, 50, false, d, callback, state);
        }

        /// <summary>
        /// Worker-based load of a FileListView7 with the same short-circuit rules. The page size
        /// lands in Offset and WindowSize.
        /// </summary>
        public IAsyncResult BeginLoadVectorGraphics(int pageSize, int pageIndex, bool Refresh, Dispatcher d, AsyncCallback callback, object state)
        {
            if (!Refresh && this._vectorGraphics != null)
            {
                if (callback != null) { CompletedAsyncResult completed = new CompletedAsyncResult(); completed.AsyncState = state; callback(completed); } return null;
            }

            this._loadDispatcher = d;
            var async = new Action(delegate()
            {
                this._vectorGraphicsLoaded = false;
                lock (this)
                {
                    if (this._vectorGraphicsLoaded)
                    {
                        var loaded = new CompletedAsyncResult(); loaded.AsyncState = state; this.EndLoadVectorGraphics(loaded, callback);
                    }
                    else
                    {
                        d.Invoke(new Action(delegate() { this._vectorGraphics = new FileListView7(); }), null);
                        if (this._vectorGraphics.Offset != pageSize)
                        {
                            this._vectorGraphics.Offset = pageSize;
                            this._vectorGraphics.WindowSize = pageSize;
                        }
                        if (this._vectorGraphics.CurrentPageIndex != pageIndex) this._vectorGraphics.CurrentPageIndex = pageIndex;
                    }
                }
            });
            var cb = new AsyncCallback(delegate(IAsyncResult ar) { this.EndLoadVectorGraphics(ar, callback); });
            return async.BeginInvoke(cb, state);
        }

        /// <summary>
        /// Reloads the vector-graphics collection on the stored dispatcher's thread, then calls the
        /// caller's callback.
        /// </summary>
        public void EndLoadVectorGraphics(IAsyncResult result, AsyncCallback callback)
        {
            this._vectorGraphicsLoaded = true;
            if (!this._loadDispatcher.CheckAccess())
            {
                this._loadDispatcher.Invoke(new AsyncInvoker(this.EndLoadVectorGraphics), new object[] { result, callback }); return;
            }
            this._vectorGraphics.Reload();
            if (callback != null) callback(result);
        }
        #endregion

        #endregion

        #region EncryptedItem — entityset/entityref read/write
        protected override IDocumentEntity[] AdditionalItems
        {
            get
            {
                return base.AdditionalItems;
            }
        }

        /// <summary>
        /// Always reports read-only for this item type, whatever state the record is in.
        /// </summary>
        public override bool IsReadOnly2
        {
            get { return true; }
        }

        /// <summary>
        /// Collects documents in a fixed order: the PagedSource of each filter, then
        /// CustomImageHandlers, then Exifs and VectorGraphics while sync view is off, then
        /// Handlers. Union removes a source already taken from the filters, under the sources'
        /// default equality. Reading these properties loads any collection that is not cached yet.
        /// </summary>
        public override IDocumentEntity[] Siblings
        {
            get
            {
                var prependentity = new List<IPagedDocument>();
                foreach (var fcproperty in this.Filters)
                    prependentity.Add(fcproperty.PagedSource);

                var entities = new IPagedDocument[] { CustomImageHandlers };
                var entntts = prependentity.Union(entities).ToArray();
                var ks = new List<IDocumentEntity>();

                foreach (var entity in entntts)
                    ks.AddRange(entity.GetDocuments());

                if (!FileSystemSyncView.IsEnabled)
                {
                    entities = new IPagedDocument[] { Exifs, VectorGraphics };
                    foreach (var entity in entities)
                        ks.AddRange(entity.GetDocuments());
                }

                ks.AddRange(Handlers.GetDocuments());

                return ks.ToArray();
            }
        }

        private PageHost[] _filters = null;
        /// <summary>
        /// Built once and cached: the base filters plus one host per collection, each made by
        /// ViewFactory when it is set, or as a plain PageHost otherwise. The IsEnabled tests run
        /// only when the cache is built. The setter only clears the cache.
        /// </summary>
        public override PageHost[] Filters
        {
            get
            {
                if (_filters == null)
                {
                    var fields = new List<PageHost>(base.Filters);

                    var filter = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                    filter.Kind = RecordKind.Image;
                    filter.TargetKind = RecordKind.Image;
                    // The caption is the key that Select, Search, Resolve and the other overrides
                    // switch on, so it must match their case labels exactly.
                    filter.Caption = @"FileCustomImageHandlers";
                    filter.IsRequired = false;
                    fields.Add(filter);

                    if (!FileSystemSyncView.IsEnabled)
                    {
                        filter = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                        filter.Kind = RecordKind.Exifs;
                        filter.TargetKind = RecordKind.Exifs;
                        filter.Caption = @"FileImageExifs";
                        filter.IsRequired = false;
                        fields.Add(filter);
                    }

                    if (!FileSystemSyncView.IsEnabled)
                    {
                        filter = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                        filter.Kind = RecordKind.VectorGraphics;
                        filter.TargetKind = RecordKind.VectorGraphics;
                        filter.Caption = @"FileVectorGraphics";
                        filter.IsRequired = false;
                        fields.Add(filter);
                    }

                    filter = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                    filter.Kind = RecordKind.Handlers;
                    // The handler host's TargetKind differs from its Kind; all the other hosts use
                    // the same value for both.
                    filter.TargetKind = RecordKind.DataProcApplications;
                    filter.Caption = @"FileHandlers";
                    filter.IsRequired = false;
                    fields.Add(filter);

                    _filters = fields.ToArray();
                }
                return _filters;
            }
            set
            {
                if (value == null) _filters = null;
            }
        }

        /// <summary>
        /// For each caption, this method calls page.Document.OnInitialized when page is set, and
        /// drops the cache on Refresh. It then loads with the host's paging, publishes the
        /// collection as the host's PagedSource, returns its documents, and finally calls
        /// OnDetached. Exifs and vector graphics return null while sync view is enabled. The
        /// handlers case skips the OnInitialized and OnDetached calls. fcproperty must be non-null
        /// here, because its paging values are read first.
        /// </summary>
        public override IDocumentEntity[] Select(PageHost fcproperty, string name, bool Refresh)
        {
            IDocumentEntity[] results;
            switch (name)
            {
                case @"FileCustomImageHandlers": if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._customImageHandlers = null; this.LoadCustomImageHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = CustomImageHandlers; results = CustomImageHandlers.GetDocuments(); if (this.page != null) this.page.Document.OnDetached(); return results;
                case @"FileImageExifs": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._exifs = null; this.LoadExifs(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = Exifs; results = Exifs.GetDocuments(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileVectorGraphics": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._vectorGraphics = null; this.LoadVectorGraphics(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = VectorGraphics; results = VectorGraphics.GetDocuments(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileHandlers": if (Refresh) this.Handlers = null; this.LoadHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = Handlers; return Handlers.GetDocuments();
            }
            return base.Select(fcproperty, name, Refresh);
        }

        /// <summary>
        /// Asynchronous form of Select. It calls OnInitialized and starts the load, but does not
        /// call OnDetached; Collect, which calls OnDetached without OnInitialized, reads the
        /// finished collection. Unknown captions go to the base.
        /// </summary>
        public override IAsyncResult BeginSelect(PageHost fcproperty, string name, bool Refresh, Dispatcher d, AsyncCallback callback, object state)
        {
            switch (name)
            {
                case @"FileCustomImageHandlers": if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._customImageHandlers = null; return this.BeginLoadCustomImageHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state);
                case @"FileImageExifs": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._exifs = null; return this.BeginLoadExifs(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state); }
                    return null;
                case @"FileVectorGraphics": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._vectorGraphics = null; return this.BeginLoadVectorGraphics(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state); }
                    return null;
                case @"FileHandlers": if (Refresh) this.Handlers = null; return this.BeginLoadHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state);
            }
            return base.BeginSelect(fcproperty, name, Refresh, d, callback, state);
        }

        /// <summary>
        /// Reads the collection without forcing a load, although the property getters still load
        /// lazily when the cache is empty. It publishes the collection to the host, returns its
        /// documents, and closes the document with OnDetached.
        /// </summary>
        public override IDocumentEntity[] Collect(PageHost fcproperty, string name, bool Refresh)
        {
            IDocumentEntity[] results;
            switch (name)
            {
                case @"FileCustomImageHandlers": if (fcproperty != null) fcproperty.PagedSource = CustomImageHandlers; results = CustomImageHandlers.GetDocuments(); if (this.page != null) this.page.Document.OnDetached(); return results;
                case @"FileImageExifs": if (!FileSystemSyncView.IsEnabled)
                    { if (fcproperty != null) fcproperty.PagedSource = Exifs; results = Exifs.GetDocuments(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileVectorGraphics": if (!FileSystemSyncView.IsEnabled)
                    { if (fcproperty != null) fcproperty.PagedSource = VectorGraphics; results = VectorGraphics.GetDocuments(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileHandlers": if (fcproperty != null) fcproperty.PagedSource = Handlers; return Handlers.GetDocuments();
            }
            return base.Collect(fcproperty, name, Refresh);
        }

        /// <summary>
        /// Same load sequence as Select, but it returns the collection's GetAllPages instead of its
        /// documents.
        /// </summary>
        public override IPageSource[] Search(PageHost fcproperty, string name, bool Refresh)
        {
            IPageSource[] results;
            switch (name)
            {
                case @"FileCustomImageHandlers": if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._customImageHandlers = null; this.LoadCustomImageHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = CustomImageHandlers; results = CustomImageHandlers.GetAllPages(); if (this.page != null) this.page.Document.OnDetached(); return results;
                case @"FileImageExifs": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._exifs = null; this.LoadExifs(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = Exifs; results = Exifs.GetAllPages(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileVectorGraphics": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._vectorGraphics = null; this.LoadVectorGraphics(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = VectorGraphics; results = VectorGraphics.GetAllPages(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileHandlers": if (Refresh) this.Handlers = null; this.LoadHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = Handlers; return Handlers.GetAllPages();
            }
            return base.Search(fcproperty, name, Refresh);
        }

        /// <summary>
        /// Starts the same background loads as BeginSelect. Lookup, which returns all pages and
        /// calls OnDetached, reads the result.
        /// </summary>
        public override IAsyncResult BeginSearch(PageHost fcproperty, string name, bool Refresh, Dispatcher d, AsyncCallback callback, object state)
        {
            switch (name)
            {
                case @"FileCustomImageHandlers": if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._customImageHandlers = null; return this.BeginLoadCustomImageHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state);
                case @"FileImageExifs": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._exifs = null; return this.BeginLoadExifs(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state); }
                    return null;
                case @"FileVectorGraphics": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._vectorGraphics = null; return this.BeginLoadVectorGraphics(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state); }
                    return null;
                case @"FileHandlers": if (Refresh) this.Handlers = null; return this.BeginLoadHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state);
            }
            return base.BeginSearch(fcproperty, name, Refresh, d, callback, state);
        }

        /// <summary>
        /// Read-only counterpart of Search. It publishes the cached or lazily loaded collection and
        /// returns all of its pages.
        /// </summary>
        public override IPageSource[] Lookup(PageHost fcproperty, string name, bool Refresh)
        {
            IPageSource[] results;
            switch (name)
            {
                case @"FileCustomImageHandlers": if (fcproperty != null) fcproperty.PagedSource = CustomImageHandlers; results = CustomImageHandlers.GetAllPages(); if (this.page != null) this.page.Document.OnDetached(); return results;
                case @"FileImageExifs": if (!FileSystemSyncView.IsEnabled)
                    { if (fcproperty != null) fcproperty.PagedSource = Exifs; results = Exifs.GetAllPages(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileVectorGraphics": if (!FileSystemSyncView.IsEnabled)
                    { if (fcproperty != null) fcproperty.PagedSource = VectorGraphics; results = VectorGraphics.GetAllPages(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileHandlers": if (fcproperty != null) fcproperty.PagedSource = Handlers; return Handlers.GetAllPages();
            }
            return base.Lookup(fcproperty, name, Refresh);
        }

        /// <summary>
        /// Same load sequence as Select, returning the selected pages. The vector-graphics case
        /// returns GetVisiblePages instead.
        /// </summary>
        public override IPageSource[] Resolve(PageHost fcproperty, string name, bool Refresh)
        {
            IPageSource[] results;
            switch (name)
            {
                case @"FileCustomImageHandlers": if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._customImageHandlers = null; this.LoadCustomImageHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = CustomImageHandlers; results = CustomImageHandlers.GetSelectedPages(); if (this.page != null) this.page.Document.OnDetached(); return results;
                case @"FileImageExifs": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._exifs = null; this.LoadExifs(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = Exifs; results = Exifs.GetSelectedPages(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileVectorGraphics": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._vectorGraphics = null; this.LoadVectorGraphics(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = VectorGraphics; results = VectorGraphics.GetVisiblePages(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileHandlers": if (Refresh) this.Handlers = null; this.LoadHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh); if (fcproperty != null) fcproperty.PagedSource = Handlers; return Handlers.GetSelectedPages();
            }
            return base.Resolve(fcproperty, name, Refresh);
        }

        /// <summary>
        /// Begins the same background loads as BeginSelect and BeginSearch; the result is read
        /// through Find.
        /// </summary>
        public override IAsyncResult BeginResolve(PageHost fcproperty, string name, bool Refresh, Dispatcher d, AsyncCallback callback, object state)
        {
            switch (name)
            {
                case @"FileCustomImageHandlers": if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._customImageHandlers = null; return this.BeginLoadCustomImageHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state);
                case @"FileImageExifs": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._exifs = null; return this.BeginLoadExifs(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state); }
                    return null;
                case @"FileVectorGraphics": if (!FileSystemSyncView.IsEnabled)
                    { if (this.page != null) this.page.Document.OnInitialized(); if (Refresh) this._vectorGraphics = null; return this.BeginLoadVectorGraphics(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state); }
                    return null;
                case @"FileHandlers": if (Refresh) this.Handlers = null; return this.BeginLoadHandlers(fcproperty.PrefetchCount, fcproperty.CurrentPageIndex, Refresh, d, callback, state);
            }
            return base.BeginResolve(fcproperty, name, Refresh, d, callback, state);
        }

        /// <summary>
        /// Read-only counterpart of Resolve. It returns the selected pages, or visible pages for
        /// vector graphics, and calls OnDetached.
        /// </summary>
        public override IPageSource[] Find(PageHost fcproperty, string name, bool Refresh)
        {
            IPageSource[] results;
            switch (name)
            {
                case @"FileCustomImageHandlers": if (fcproperty != null) fcproperty.PagedSource = CustomImageHandlers; results = CustomImageHandlers.GetSelectedPages(); if (this.page != null) this.page.Document.OnDetached(); return results;
                case @"FileImageExifs": if (!FileSystemSyncView.IsEnabled)
                    { if (fcproperty != null) fcproperty.PagedSource = Exifs; results = Exifs.GetSelectedPages(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileVectorGraphics": if (!FileSystemSyncView.IsEnabled)
                    { if (fcproperty != null) fcproperty.PagedSource = VectorGraphics; results = VectorGraphics.GetVisiblePages(); if (this.page != null) this.page.Document.OnDetached(); return results; }
                    return null;
                case @"FileHandlers": if (fcproperty != null) fcproperty.PagedSource = Handlers; return Handlers.GetSelectedPages();
            }
            return base.Find(fcproperty, name, Refresh);
        }

        /// <summary>
        /// Pages each collection forward. When CanUndo is true, LoadRange moves by PrefetchCount
        /// (vector graphics use MovePagesLocked by Offset) and reports success through outputpos.
        /// outputpos starts true, so CanUndo false returns an empty array, while a failed move
        /// returns null.
        /// </summary>
        public override IPageSource[] FindByName(string name)
        {
            bool outputpos = true;
            List<IPageSource> workflow;
            switch (name)
            {
                case @"FileCustomImageHandlers":
                    workflow = new List<IPageSource>();
                    if (CustomImageHandlers.CanUndo)
                    {
                        CustomImageHandlers.LoadRange(CustomImageHandlers.PrefetchCount, out outputpos);
                        if (outputpos)
                            foreach (FileListModel3 model in CustomImageHandlers.SelectedGroups) workflow.Add(model);
                    }
                    return outputpos ? workflow.ToArray() : null;
                // With sync view enabled the Exifs caption yields null before the collection is
                // touched, which keeps it from being loaded.
                case @"FileImageExifs": if (FileSystemSyncView.IsEnabled) return null;
                    workflow = new List<IPageSource>();
                    if (Exifs.CanUndo)
                    {
                        Exifs.LoadRange(Exifs.PrefetchCount, out outputpos);
                        if (outputpos)
                            foreach (ImageExifItem exif in Exifs.SelectedGroups) workflow.Add(exif);
                    }
                    return outputpos ? workflow.ToArray() : null;
                case @"FileVectorGraphics": if (FileSystemSyncView.IsEnabled) return null;
                    workflow = new List<IPageSource>();
                    if (VectorGraphics.CanUndo)
                    {
                        // Vector graphics step by Offset, which LoadVectorGraphics set equal to
                        // the page size, and collect every group rather than only the selected
                        // ones.
                        VectorGraphics.MovePagesLocked(VectorGraphics.Offset, out outputpos);
                        if (outputpos)
                            foreach (SortableList graphic in VectorGraphics.Groups) workflow.Add(graphic);
                    }
                    return outputpos ? workflow.ToArray() : null;
                case @"FileHandlers":
                    workflow = new List<IPageSource>();
                    if (Handlers.CanUndo)
                    {
                        Handlers.LoadRange(Handlers.PrefetchCount, out outputpos);
                        if (outputpos)
                            foreach (SortableItemList13 handler in Handlers.SelectedGroups) workflow.Add(handler);
                    }
                    return outputpos ? workflow.ToArray() : null;
            }
            return base.FindByName(name);
        }

        /// <summary>
        /// Mirror of FindByName that steps backwards. Each case is gated by CanRedo and passes the
        /// negated step; for example, PrefetchCount 20 gives LoadRange(-20). An empty array means
        /// CanRedo was false, and null means the move failed.
        /// </summary>
        public override IPageSource[] FindByPath(string name)
        {
            bool outputpos = true;
            List<IPageSource> workflow;
            switch (name)
            {
                case @"FileCustomImageHandlers":
                    workflow = new List<IPageSource>();
                    if (CustomImageHandlers.CanRedo)
                    {
                        CustomImageHandlers.LoadRange(- CustomImageHandlers.PrefetchCount, out outputpos);
                        if (outputpos)
                            foreach (FileListModel3 model in CustomImageHandlers.SelectedGroups) workflow.Add(model);
                    }
                    return outputpos ? workflow.ToArray() : null;
                case @"FileImageExifs": if (FileSystemSyncView.IsEnabled) return null;
                    workflow = new List<IPageSource>();
                    if (Exifs.CanRedo)
                    {
                        Exifs.LoadRange(- Exifs.PrefetchCount, out outputpos);
                        if (outputpos)
                            foreach (ImageExifItem exif in Exifs.SelectedGroups) workflow.Add(exif);
                    }
                    return outputpos ? workflow.ToArray() : null;
                case @"FileVectorGraphics": if (FileSystemSyncView.IsEnabled) return null;
                    workflow = new List<IPageSource>();
                    if (VectorGraphics.CanRedo)
                    {
                        // Moves back by the current Offset. As in FindByName, every group is
                        // returned, not only the selected ones.
                        VectorGraphics.MovePagesLocked(- VectorGraphics.Offset, out outputpos);
                        if (outputpos)
                            foreach (SortableList graphic in VectorGraphics.Groups) workflow.Add(graphic);
                    }
                    return outputpos ? workflow.ToArray() : null;
                case @"FileHandlers":
                    workflow = new List<IPageSource>();
                    if (Handlers.CanRedo)
                    {
                        Handlers.LoadRange(- Handlers.PrefetchCount, out outputpos);
                        if (outputpos)
                            foreach (SortableItemList13 handler in Handlers.SelectedGroups) workflow.Add(handler);
                    }
                    return outputpos ? workflow.ToArray() : null;
            }
            return base.FindByPath(name);
        }
        #endregion

        #region EncryptedItem — dependency properties

        /// <summary>
        /// Pushes view edits into the record. IsDeferred is raised around the setter, so the
        /// record's resulting PropertyChanged goes straight to listeners instead of being synced
        /// back into this property. Reading item.DataContext here can attach a record by key. With
        /// no record, the edit stays only in the dependency property.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(EncryptedItem), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EncryptedItem item = obj as EncryptedItem;
            if (item.DataContext == null) return;
            ((RecordBase)item.DataContext).IsDeferred = true;
            item.FileName = (string)e.NewValue;
            ((RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Same write-back path as FileNameProperty. An edit becomes item.FileExtension = value,
        /// with IsDeferred raised on the record.
        /// </summary>
        public static readonly DependencyProperty FileExtensionProperty = DependencyProperty.Register("FileExtension", typeof(string), typeof(EncryptedItem), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EncryptedItem item = obj as EncryptedItem;
            if (item.DataContext == null) return;
            ((RecordBase)item.DataContext).IsDeferred = true;
            item.FileExtension = (string)e.NewValue;
            ((RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Writes MimeType edits through to the record inside an IsDeferred bracket, and does
        /// nothing while no record is attached.
        /// </summary>
        public static readonly DependencyProperty MimeTypeProperty = DependencyProperty.Register("MimeType", typeof(string), typeof(EncryptedItem), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EncryptedItem item = obj as EncryptedItem;
            if (item.DataContext == null) return;
            ((RecordBase)item.DataContext).IsDeferred = true;
            item.MimeType = (string)e.NewValue;
            ((RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Nullable double with a null default. For example, a binding that sets 1.25 calls
        /// item.ScaleX = 1.25, which marks the record dirty when it held a different value.
        /// </summary>
        public static readonly DependencyProperty ScaleXProperty = DependencyProperty.Register("ScaleX", typeof(double?), typeof(EncryptedItem), new UIPropertyMetadata(default(double?), delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EncryptedItem item = obj as EncryptedItem;
            if (item.DataContext == null) return;
            ((RecordBase)item.DataContext).IsDeferred = true;
            item.ScaleX = (double?)e.NewValue;
            ((RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Registered without a change callback. Values copied from the record appear in the view,
        /// but edits to this property never reach the record.
        /// </summary>
        public static readonly DependencyProperty CommentProperty = DependencyProperty.Register("Comment", typeof(string), typeof(EncryptedItem), new UIPropertyMetadata((object)null));

        /// <summary>
        /// Registered under the name Owner2 and tied to the record's Owner2 member. Edits are
        /// written back under IsDeferred.
        /// </summary>
        public static readonly DependencyProperty OwnerProperty = DependencyProperty.Register("Owner2", typeof(string), typeof(EncryptedItem), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EncryptedItem item = obj as EncryptedItem;
            if (item.DataContext == null) return;
            ((RecordBase)item.DataContext).IsDeferred = true;
            item.Owner2 = (string)e.NewValue;
            ((RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Evaluates as (!HasDescription &amp;&amp; IsEditable) || DataContext == null. An editable
        /// item whose record has no description ignores edits, while a non-editable item with a
        /// record writes them through. For example, IsEditable false with HasDescription false
        /// still reaches the setter.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty2 = DependencyProperty.Register("Description3", typeof(string), typeof(EncryptedItem), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EncryptedItem item = obj as EncryptedItem;
            if (!item.HasDescription && item.IsEditable || item.DataContext == null) return;
            ((RecordBase)item.DataContext).IsDeferred = true;
            item.Description3 = (string)e.NewValue;
            ((RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Writes Tag2 edits back to the record under IsDeferred, and does nothing while no record
        /// is attached.
        /// </summary>
        public static readonly DependencyProperty Tag2Property = DependencyProperty.Register("Tag2", typeof(string), typeof(EncryptedItem), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EncryptedItem item = obj as EncryptedItem;
            if (item.DataContext == null) return;
            ((RecordBase)item.DataContext).IsDeferred = true;
            item.Tag2 = (string)e.NewValue;
            ((RecordBase)item.DataContext).IsDeferred = false;
        }));

        public static readonly DependencyProperty ThumbnailProperty = DependencyProperty.Register("Thumbnail", typeof(BitmapSource), typeof(EncryptedItem), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EncryptedItem item = obj as EncryptedItem;
            // Same grouping as the description callback: (!HasThumbnail && IsEditable) ||
            // DataContext == null; an image just copied from the record is not written back.
            if (!item.HasThumbnail && item.IsEditable || item.copyingThumbnail || item.DataContext == null) return;
            ((RecordBase)item.DataContext).IsDeferred = true;
            // Goes through the Thumbnail setter, which encodes the image, replaces the stored
            // bytes, and sets ThumbnailDirty.
            item.Thumbnail = (BitmapSource)e.NewValue;
            ((RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Same nullable write-back as ScaleXProperty, for the vertical scale.
        /// </summary>
        public static readonly DependencyProperty ScaleYProperty = DependencyProperty.Register("ScaleY", typeof(double?), typeof(EncryptedItem), new UIPropertyMetadata(default(double?), delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EncryptedItem item = obj as EncryptedItem;
            if (item.DataContext == null) return;
            ((RecordBase)item.DataContext).IsDeferred = true;
            item.ScaleY = (double?)e.NewValue;
            ((RecordBase)item.DataContext).IsDeferred = false;
        }));

        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(EncryptedItem), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EncryptedItem item = obj as EncryptedItem;
            // Same grouping as the description callback. An editable item whose record lacks a
            // label ignores edits, and so does an item with no record.
            if (!item.HasLabel && item.IsEditable || item.DataContext == null) return;
            ((RecordBase)item.DataContext).IsDeferred = true;
            item.Label = (string)e.NewValue;
            ((RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Nullable write-back as for the scale properties. Edits to Opacity reach the record
        /// through its setter, inside an IsDeferred bracket.
        /// </summary>
        public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register("Opacity", typeof(double?), typeof(EncryptedItem), new UIPropertyMetadata(default(double?), delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            EncryptedItem item = obj as EncryptedItem;
            if (item.DataContext == null) return;
            ((RecordBase)item.DataContext).IsDeferred = true;
            item.Opacity = (double?)e.NewValue;
            ((RecordBase)item.DataContext).IsDeferred = false;
        }));

        #endregion
    }
    #endregion
}
