/*
 * Binds one data record to a WPF item view. The record's FirstText, SecondText, ThirdText and
 * NumericValue are mirrored into dependency properties, and the entry also serves two lazily built
 * paged child lists for audio and video streams. A record attached through DataContext is copied
 * into the properties by OnEntityChanged. An edit to a property runs its change callback, which
 * writes back through the CLR property into the record and raises the dirty flag. Changes the
 * record raises arrive through _delChanged and ForwardPropertyChanged, which update the properties
 * and relay the event; the record's IsDeferred flag, raised around each write-back, keeps these
 * two directions from feeding each other. Property access and list reloads are marshalled to a
 * Dispatcher with synchronous Invoke calls, and page requests for the two stream names go to the
 * local lists unless FileSystemSyncView.IsEnabled is true, while all other names go to the base
 * class.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LinqLayer = GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Threading;
    using System.IO;
    using System.Xml.Serialization;
    using GarreLix.FileSystem.UI;
    using System.Data.Linq;
    using System.Windows.Threading;
    #endregion

    #region FileMediaDetails
    #region Classes
    public partial class FileEntry : FileItemView, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Static Fields

        /// <summary>
        /// One shared argument instance, reused by every RaisePropertyChanging call, so every
        /// PropertyChanging raise carries this same name rather than the name of the property that
        /// is changing.
        /// </summary>
        static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// Registers FirstText as a dependency property whose change callback pushes the new value
        /// into the record. The callback raises IsDeferred on the record around the write. Any
        /// PropertyChanged the record raises during that write reaches _delChanged in deferred mode
        /// and goes only to this view's subscribers, instead of back through
        /// ForwardPropertyChanged, which would set the same property again. With no record
        /// attached, the value stays only in the dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstTextProperty = DependencyProperty.Register("FirstText", typeof(System.String), typeof(FileEntry), new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => {
            FileEntry _this = obj as FileEntry;

            // Reading DataContext here can itself call Repository.FindRecord and attach a record,
            // unless _IsPropertiesLoading is set.
            if (_this.DataContext == null)
                return;

            (_this.DataContext as LinqLayer.RecordBase).IsDeferred = true;
            // Example: a binding sets the property to "Clip" while the record holds "Old". The
            // FirstText setter sees the difference, writes "Clip" to the record and raises
            // IsInitializing and FileItemView.IsDirty2.
            _this.FirstText = (System.String)e.NewValue;
            (_this.DataContext as LinqLayer.RecordBase).IsDeferred = false;
        })));
        /// <summary>
        /// Same round trip as FirstTextProperty, for the record's SecondText.
        /// </summary>
        public static readonly DependencyProperty SecondTextProperty = DependencyProperty.Register("SecondText", typeof(System.String), typeof(FileEntry), new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => {
            FileEntry _this = obj as FileEntry;

            if (_this.DataContext == null)
                return;

            (_this.DataContext as LinqLayer.RecordBase).IsDeferred = true;
            _this.SecondText = (System.String)e.NewValue;
            (_this.DataContext as LinqLayer.RecordBase).IsDeferred = false;
        })));
        /// <summary>
        /// Same round trip as FirstTextProperty, for the record's ThirdText.
        /// </summary>
        public static readonly DependencyProperty ThirdTextProperty = DependencyProperty.Register("ThirdText", typeof(System.String), typeof(FileEntry), new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => {
            FileEntry _this = obj as FileEntry;

            if (_this.DataContext == null)
                return;

            (_this.DataContext as LinqLayer.RecordBase).IsDeferred = true;
            _this.ThirdText = (System.String)e.NewValue;
            (_this.DataContext as LinqLayer.RecordBase).IsDeferred = false;
        })));
        /// <summary>
        /// Same round trip for NumericValue; the default is null, and a null new value unboxes to a
        /// Nullable&lt;double&gt; without a value.
        /// </summary>
        public static readonly DependencyProperty NumericValueProperty = DependencyProperty.Register("NumericValue", typeof(System.Nullable<double>), typeof(FileEntry), new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => {
            FileEntry _this = obj as FileEntry;

            if (_this.DataContext == null)
                return;

            (_this.DataContext as LinqLayer.RecordBase).IsDeferred = true;
            _this.NumericValue = (System.Nullable<double>)e.NewValue;
            (_this.DataContext as LinqLayer.RecordBase).IsDeferred = false;
        })));
        #endregion

        #region Public Properties

        #region Media

        public override string DisplayName
        {
            get { return GetDisplayName(true); }
        }

        /// <summary>
        /// The full flag has no effect; the result is the base DisplayName whatever it is set to.
        /// </summary>
        private string GetDisplayName(bool full)
        {
            return base.DisplayName;
        }
        #endregion

        /// <summary>
        /// The sorted list this entry sits in. Where it and its Parent are set, the paging defaults
        /// and the BeginWait and EndWait calls below go through page.Parent.
        /// </summary>
        public SortableItemList6 page
        {
            get { return _page; }
            set { _page = value; }
        }

        #endregion

        private SortableItemList6 _page = null;
        /// <summary>
        /// Handler attached to the current record's PropertyChanged in the DataContext setter and
        /// detached when the record is replaced or cleared. It is built once per instance in the
        /// constructor, so the same delegate can be removed later.
        /// </summary>
        PropertyChangedEventHandler _delChanged = null;
        private LinqLayer.FileEntry7 __entity = null;
        /// <summary>
        /// Guard read by the DataContext getter; it is set around the null branch of the
        /// DataContext setter and around the clearing fill in OnEntityChanged.
        /// </summary>
        private bool _IsPropertiesLoading = false;
        private string _id = null;
        /// <summary>
        /// Backing delegate fields for the PropertyChanging and PropertyChanged events below; the
        /// Raise methods, _delChanged and ForwardPropertyChanged invoke them directly.
        /// </summary>
        private PropertyChangingEventHandler emptyPropertyChanging = null;
        private PropertyChangedEventHandler emptyPropertyChanged = null;
        /// <summary>
        /// Dispatcher given to the most recent BeginAudioLoad or BeginVideoLoad that started a
        /// load. Both End methods marshal to it, so one field serves audio and video alike.
        /// </summary>
        private Dispatcher _loadDispatcher = null;
        private FileListView _audioStreams = null;
        /// <summary>
        /// Set by EndAudioLoad and cleared at the start of each background audio load; _videoLoaded
        /// plays the same part for video.
        /// </summary>
        private bool _audioLoaded = false;
        private FileListView6 _videoStreams = null;
        private bool _videoLoaded = false;
        /// <summary>
        /// Cached result of Filters, built on first read and rebuilt after being set to null.
        /// </summary>
        private PageHost[] _filters = null;

        /// <summary>
        /// Builds the record change handler. Records flagged IsDeferred are being written from this
        /// view's own dependency property callbacks, so their changes are only relayed to
        /// subscribers. Other changes run both the base forwarding and this class's
        /// ForwardPropertyChanged, which copies the new value into the matching dependency
        /// property.
        /// </summary>
        public FileEntry()
        {
            _delChanged = new PropertyChangedEventHandler(
                delegate(object sender, PropertyChangedEventArgs e)
                {
                    LinqLayer.IFileEntry xentity = sender as LinqLayer.IFileEntry;
                    if ((xentity as LinqLayer.RecordBase).IsDeferred)
                    {
                        if (emptyPropertyChanged != null)
                        {
                            emptyPropertyChanged(sender, e);
                        }
                    }
                    else
                    {
                        base.ForwardPropertyChanged(xentity, e);
                        ForwardPropertyChanged(xentity, e);
                    }
                }
            );
        }

        /// <summary>
        /// Attaches the record through the DataContext setter, which fills the dependency
        /// properties from it.
        /// </summary>
        public FileEntry(LinqLayer.IFileEntry entity): this()
        {
            this.DataContext = entity;
        }

        /// <summary>
        /// The record this view mirrors. Reading it with none attached tries a lookup by _id in
        /// Repository and attaches the result through the setter, so a getter call can fill the
        /// dependency properties as a side effect.
        /// </summary>
        public override LinqLayer.IFileEntry DataContext
        {
            get
            {
                if (__entity == null && !_IsPropertiesLoading && Repository != null)
                {
                    LinqLayer.IFileEntry _entity = Repository.FindRecord(_id);
                    if (_entity != null)
                        DataContext = _entity;
                }

                return __entity;
            }
            set
            {
                // Reassigning the same record does nothing, so the handler is never attached twice
                // to one record.
                if (value == __entity)
                    return;

                // The old record is detached only when it is really replaced. A value that is
                // neither null nor a FileEntry7 leaves the current record and its handler in
                // place.
                if (__entity != null && (value == null || value is LinqLayer.FileEntry7))
                    __entity.PropertyChanged -= _delChanged;

                // Only FileEntry7 records are attached and announced through OnEntityChanged; null
                // detaches the record and clears the properties.
                if (value is LinqLayer.FileEntry7)
                {
                    __entity = value as LinqLayer.FileEntry7;
                    __entity.PropertyChanged += _delChanged;
                    OnEntityChanged(__entity);
                }
                else if (value == null)
                {
                    __entity = null;
                    // The flag also covers OnEntityChanged's base call and its fill, so nothing
                    // during the reset reattaches a record through the getter.
                    _IsPropertiesLoading = true;
                    OnEntityChanged(null);
                    _IsPropertiesLoading = false;
                }
            }
        }

        
        /// <summary>
        /// Runs the base handling first, then copies the record's four fields into the dependency
        /// properties, or clears them when no FileEntry7 is given. Each SetValue fires that
        /// property's callback, which writes the same value back through the CLR setter. The setter
        /// finds it equal to the record's value and changes nothing, so filling a view doesn't
        /// raise IsDirty2.
        /// </summary>
        protected override void OnEntityChanged(LinqLayer.IFileEntry value)
        {
            base.OnEntityChanged(value);

            // Reassigned here as well, so a call that passes a record straight to this method
            // still leaves __entity matching what was filled.
            __entity = value as LinqLayer.FileEntry7;
            SendOrPostCallback fill;
            if (__entity != null)
            {
                fill = (object v) =>
                {
                    SetValue(FileEntry.FirstTextProperty, __entity.FirstText);
                    SetValue(FileEntry.SecondTextProperty, __entity.SecondText);
                    SetValue(FileEntry.ThirdTextProperty, __entity.ThirdText);
                    SetValue(FileEntry.NumericValueProperty, __entity.NumericValue);
                };
            }
            else
            {
                fill = (object v) =>
                {
                    // This flag is set while clearing because ClearValue runs the property
                    // callbacks, and those read DataContext. With __entity null, that getter would
                    // otherwise call Repository.FindRecord and could attach a record halfway
                    // through the clear.
                    _IsPropertiesLoading = true;
                    ClearValue(FileEntry.FirstTextProperty);
                    ClearValue(FileEntry.SecondTextProperty);
                    ClearValue(FileEntry.ThirdTextProperty);
                    ClearValue(FileEntry.NumericValueProperty);
                    _IsPropertiesLoading = false;
                };
            }

            // The fill runs on the view's dispatcher thread. From another thread, Invoke blocks
            // until it has run at Background priority, so the properties are set before this
            // method goes on.
            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(fill, DispatcherPriority.Background, new object[1]);
            else
                fill(null);

            // IsInitializing is reset only after the fill has run, so a newly attached record starts
            // clean. IsDirty2 is reached through the type FileItemView, so one flag is shared by
            // all views, not kept per entry; it is left as is because other items may have raised it.
            IsInitializing = false;
        }

        /// <summary>
        /// Stores handlers in emptyPropertyChanging with a lock-free loop: combine with the current
        /// list, then CompareExchange installs the result only if the field still holds the list
        /// that was read. If another thread added or removed a handler in between, CompareExchange
        /// returns the newer list, the reference check fails, and the loop retries from that list,
        /// so no registration is lost.
        /// </summary>
        public override event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler handler = this.emptyPropertyChanging;
                PropertyChangingEventHandler value2;
                do
                {
                    value2 = handler;
                    PropertyChangingEventHandler value3 = (PropertyChangingEventHandler)Delegate.Combine(value2, value);
                    handler = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.emptyPropertyChanging, value3, value2);
                }
                while (!object.ReferenceEquals(handler, value2));
            }
            // Same loop with Delegate.Remove; removing a handler that isn't registered leaves the
            // list as it was.
            remove
            {
                PropertyChangingEventHandler handler = this.emptyPropertyChanging;
                PropertyChangingEventHandler value2;
                do
                {
                    value2 = handler;
                    PropertyChangingEventHandler value3 = (PropertyChangingEventHandler)Delegate.Remove(value2, value);
                    handler = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.emptyPropertyChanging, value3, value2);
                }
                while (!object.ReferenceEquals(handler, value2));
            }
        }
        /// <summary>
        /// Same lock-free add and remove for emptyPropertyChanged, which also receives the record
        /// events relayed by _delChanged and ForwardPropertyChanged.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = this.emptyPropertyChanged;
                PropertyChangedEventHandler value2;
                do
                {
                    value2 = handler;
                    PropertyChangedEventHandler value3 = (PropertyChangedEventHandler)Delegate.Combine(value2, value);
                    handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.emptyPropertyChanged, value3, value2);
                }
                while (!object.ReferenceEquals(handler, value2));
            }
            remove
            {
                PropertyChangedEventHandler handler = this.emptyPropertyChanged;
                PropertyChangedEventHandler value2;
                do
                {
                    value2 = handler;
                    PropertyChangedEventHandler value3 = (PropertyChangedEventHandler)Delegate.Remove(value2, value);
                    handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.emptyPropertyChanged, value3, value2);
                }
                while (!object.ReferenceEquals(handler, value2));
            }
        }

        /// <summary>
        /// Raises PropertyChanging for this view with the shared static arguments, if any handler
        /// is registered.
        /// </summary>
        protected override void RaisePropertyChanging()
        {
                if ((this.emptyPropertyChanging != null))
                {
                    this.emptyPropertyChanging(this, emptyChangingEventArgs);
                }
        }

        /// <summary>
        /// Raises PropertyChanged with this view as sender; relayed record changes carry the record
        /// as sender instead.
        /// </summary>
        protected override void RaisePropertyChanged(String propertyName)
        {
            if ((this.emptyPropertyChanged != null))
            {
                this.emptyPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// Runs on the dispatcher thread for a change the record raised outside deferred mode. For
        /// the four mirrored names it copies the record's value into the dependency property only
        /// when it differs, then relays the event to this view's PropertyChanged subscribers with
        /// the record as sender. Other names are relayed without touching any property.
        /// </summary>
        protected override void ForwardPropertyChanged(LinqLayer.IFileEntry o, PropertyChangedEventArgs e)
        {
            SendOrPostCallback forward = (object v) =>
                {
                    if (e.PropertyName == "FirstText")
                    {
                        // String != compares contents, so equal text held in different instances
                        // causes no SetValue. When the text does differ, SetValue fires the
                        // callback that writes the value back to the record, where the setter
                        // finds it already equal.
                        if ((String)GetValue(FirstTextProperty) !=
                            __entity.FirstText)
                        {
                            {
                                SetValue(FileEntry.FirstTextProperty,
                                        __entity.FirstText);
                            }
                        }
                    }
                    else if (e.PropertyName == "SecondText")
                    {
                        if ((String)GetValue(SecondTextProperty) !=
                            __entity.SecondText)
                        {
                            {
                                SetValue(FileEntry.SecondTextProperty,
                                        __entity.SecondText);
                            }
                        }
                    }
                    else if (e.PropertyName == "ThirdText")
                    {
                        if ((String)GetValue(ThirdTextProperty) !=
                            __entity.ThirdText)
                        {
                            {
                                SetValue(FileEntry.ThirdTextProperty,
                                        __entity.ThirdText);
                            }
                        }
                    }
                    else if (e.PropertyName == "NumericValue")
                    {
                        // This is a lifted comparison: null against 2.5 counts as a change, while
                        // null against null doesn't.
                        if (((Nullable<System.Double>)GetValue(NumericValueProperty)) !=
                            __entity.NumericValue)
                        {
                            {
                                SetValue(FileEntry.NumericValueProperty,
                                        __entity.NumericValue);
                            }
                        }
                    }

                    if (this.emptyPropertyChanged != null)

                        this.emptyPropertyChanged(o,
                            e);
                };

            // Invoke is synchronous, so when this returns on a worker thread the property is
            // updated and subscribers have run.
            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(forward, DispatcherPriority.Background, new object[1]);
            else
                forward(null);
        }
        public static FileEntry Create()
        {
            return Create(false);
        }
        /// <summary>
        /// With deferred false, FileSystemSyncView.IsEnabled must be true or an Exception is
        /// thrown; the entry then wraps a new FileMediaStream record and starts hidden and not
        /// editable. With deferred true it has no record until DataContext is set or read.
        /// IsInitializing is raised after construction, so it stays raised even though any fill the
        /// constructor ran already lowered it; the next OnEntityChanged lowers it again.
        /// </summary>
        public static FileEntry Create(bool deferred)
        {
            FileEntry _new = null;
            if (!deferred)
            {
                if (!FileSystemSyncView.IsEnabled)
                    throw new Exception("");
                // The record goes through the DataContext setter, which attaches it only if its
                // type is a FileEntry7.
                _new = new FileEntry(new LinqLayer.FileMediaStream());
                _new.IsVisible = false;
                _new.IsEditable = false;
            }
            else
            {
                _new = new FileEntry();
            }

            if (_new != null)
            {
                _new.IsInitializing = true;
            }

            return _new;
        }

        public override void BeginLoad()
        {
        }

        public override void EndLoad()
        {
        }

        #region Public Properties

        /// <summary>
        /// Reads and writes go through the view's dispatcher, synchronously when called from
        /// another thread. For editable views the getter prefers the record's value, first trying a
        /// lookup by _id when no record is attached. Read-only views, and editable ones with no
        /// record found, return the dependency property value. The setter changes only an attached
        /// record; when the value really differs it raises IsInitializing and
        /// FileItemView.IsDirty2, and with no record the value is dropped.
        /// </summary>
        public System.String FirstText
        {
            get {
                DispatcherOperationCallback get = (object v) =>
                        {
                            if (IsEditable)
                            {
                                if (__entity == null && Repository != null)
                                {
                                    LinqLayer.IFileEntry _entity = Repository.FindRecord(_id);
                                    if (_entity != null)
                                        DataContext = _entity;
                                }
                                if (__entity != null)
                                    return __entity.FirstText;
                            }
                            // Views that are not editable read the dependency property even when a
                            // record is attached, so they see the last value filled or forwarded.
                            return (System.String)GetValue(FirstTextProperty);
                        };
                // DispatcherOperationCallback returns object, so the result is boxed and cast
                // back; a null string passes through as null.
                if (!this.Dispatcher.CheckAccess())
                    return (String)this.Dispatcher.Invoke(get, DispatcherPriority.Background, new object[1]);
                else
                    return (String)get(null);
            }
            set {
                SendOrPostCallback set = (object v) =>
                        {
                            if (__entity != null)
                            {
                                // Writing an equal value does nothing. This stops the fill and
                                // forward paths from marking the view dirty when their SetValue
                                // calls loop back here.
                                if (__entity.FirstText != value)
                                {
                                    __entity.FirstText 
                                        = value;
                                    // IsInitializing is raised on every real change and lowered
                                    // only by OnEntityChanged, so after an edit it stays raised
                                    // until the next fill.
                                    IsInitializing
                                        = true;
                                    FileItemView.IsDirty2 = true;
                                }
                            }
                        };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(set, DispatcherPriority.Background, new object[] { value });
                else
                    set(value);
            }
        }

        /// <summary>
        /// Same dispatch, lookup and write rules as FirstText, applied to the record's SecondText.
        /// </summary>
        public System.String SecondText
        {
            get {
                DispatcherOperationCallback get = (object v) =>
                        {
                            if (IsEditable)
                            {
                                if (__entity == null && Repository != null)
                                {
                                    LinqLayer.IFileEntry _entity = Repository.FindRecord(_id);
                                    if (_entity != null)
                                        DataContext = _entity;
                                }
                                if (__entity != null)
                                    return __entity.SecondText;
                            }
                            return (System.String)GetValue(SecondTextProperty);
                        };
                if (!this.Dispatcher.CheckAccess())
                    return (String)this.Dispatcher.Invoke(get, DispatcherPriority.Background, new object[1]);
                else
                    return (String)get(null);
            }
            set {
                SendOrPostCallback set = (object v) =>
                        {
                            if (__entity != null)
                            {
                                if (__entity.SecondText != value)
                                {
                                    __entity.SecondText 
                                        = value;
                                    IsInitializing
                                        = true;
                                    FileItemView.IsDirty2 = true;
                                }
                            }
                        };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(set, DispatcherPriority.Background, new object[] { value });
                else
                    set(value);
            }
        }

        /// <summary>
        /// Same dispatch, lookup and write rules as FirstText, applied to the record's ThirdText.
        /// </summary>
        public System.String ThirdText
        {
            get {
                DispatcherOperationCallback get = (object v) =>
                        {
                            if (IsEditable)
                            {
                                if (__entity == null && Repository != null)
                                {
                                    LinqLayer.IFileEntry _entity = Repository.FindRecord(_id);
                                    if (_entity != null)
                                        DataContext = _entity;
                                }
                                if (__entity != null)
                                    return __entity.ThirdText;
                            }
                            return (System.String)GetValue(ThirdTextProperty);
                        };
                if (!this.Dispatcher.CheckAccess())
                    return (String)this.Dispatcher.Invoke(get, DispatcherPriority.Background, new object[1]);
                else
                    return (String)get(null);
            }
            set {
                SendOrPostCallback set = (object v) =>
                        {
                            if (__entity != null)
                            {
                                if (__entity.ThirdText != value)
                                {
                                    __entity.ThirdText 
                                        = value;
                                    IsInitializing
                                        = true;
                                    FileItemView.IsDirty2 = true;
                                }
                            }
                        };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(set, DispatcherPriority.Background, new object[] { value });
                else
                    set(value);
            }
        }

        /// <summary>
        /// Same rules as FirstText for the nullable NumericValue; unboxing a null result gives a
        /// Nullable&lt;double&gt; without a value.
        /// </summary>
        public System.Nullable<System.Double> NumericValue
        {
            get {
                DispatcherOperationCallback get = (object v) =>
                        {
                            if (IsEditable)
                            {
                                if (__entity == null && Repository != null)
                                {
                                    LinqLayer.IFileEntry _entity = Repository.FindRecord(_id);
                                    if (_entity != null)
                                        DataContext = _entity;
                                }
                                if (__entity != null)
                                    return __entity.NumericValue;
                            }
                            return (System.Nullable<Double>)GetValue(NumericValueProperty);
                        };
                if (!this.Dispatcher.CheckAccess())
                    return (Nullable<Double>)this.Dispatcher.Invoke(get, DispatcherPriority.Background, new object[1]);
                else
                    return (Nullable<Double>)get(null);
            }
            set {
                SendOrPostCallback set = (object v) =>
                        {
                            if (__entity != null)
                            {
                                // Lifted != means changing 2.5 to null, or null to 2.5, writes to
                                // the record and marks it dirty, while null to null doesn't.
                                if (__entity.NumericValue != value)
                                {
                                    __entity.NumericValue
                                        = value;
                                    IsInitializing
                                        = true;
                                    FileItemView.IsDirty2 = true;
                                }
                            }
                        };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(set, DispatcherPriority.Background, new object[] { value });
                else
                    set(value);
            }
        }

        #endregion

        #region LoadMore Methods

        public override void Save(RecordKind[] stacks = null)
        {
            base.Save(stacks);
        }

        public override void Discard()
        {
            base.Discard();
        }

        #endregion

        #region Audio Streams

        /// <summary>
        /// The list is created on first read with the default paging. The setter only accepts null,
        /// which drops the list so the next read or Ensure call builds a new one; any other value
        /// is ignored.
        /// </summary>
        public FileListView AudioStreams
        {
            get
            {
                if (_audioStreams == null)
                    EnsureAudioPaging();
                return _audioStreams;
            }
            set
            {
                if (value == null)
                    _audioStreams = null;
            }
        }

        /// <summary>
        /// Uses the parent list's page size and current page index when page and its Parent are
        /// set, and otherwise 20 and 50, the same fallbacks BeginAudioLoad uses.
        /// </summary>
        public void EnsureAudioPaging()
        {
            if (page != null && page.Parent != null)
                EnsureAudioPaging(page.Parent.PageSize, page.Parent.CurrentPageIndex, false);
            else
                EnsureAudioPaging(20, 50, false);
        }

        /// <summary>
        /// Without refresh, an existing list is kept as is and the arguments are ignored. Otherwise
        /// the list is created if missing, its PageSize and BatchSize are set together to pageSize,
        /// and pageCount becomes its CurrentPageIndex. Example: an existing list with PageSize 10,
        /// called with 20, 3 and refresh true, keeps its instance but gets PageSize 20, BatchSize
        /// 20 and CurrentPageIndex 3.
        /// </summary>
        public void EnsureAudioPaging(int pageSize, int pageCount, bool refresh)
        {
            if (!refresh && _audioStreams != null)
                return;
            if (_audioStreams == null)
                _audioStreams = new FileListView();
            // Properties are assigned only when they differ, so a repeated call with the same
            // paging sets nothing.
            if (_audioStreams.PageSize != pageSize)
            {
                _audioStreams.PageSize = pageSize;
                _audioStreams.BatchSize = pageSize;
            }
            if (_audioStreams.CurrentPageIndex != pageCount)
                _audioStreams.CurrentPageIndex = pageCount;
        }

        /// <summary>
        /// Same default paging as EnsureAudioPaging(), for the asynchronous path.
        /// </summary>
        public IAsyncResult BeginAudioLoad(Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Parent != null)
                return BeginAudioLoad(page.Parent.PageSize, page.Parent.CurrentPageIndex, false, dispatcher, callback, state);
            else
                return BeginAudioLoad(20, 50, false, dispatcher, callback, state);
        }

        /// <summary>
        /// When a list already exists and refresh is false, the callback runs at once on the
        /// calling thread with a CompletedAsyncResult carrying state, and null is returned, so
        /// callers can't rely on getting an IAsyncResult. Otherwise the list is rebuilt on a
        /// thread-pool thread through the delegate's BeginInvoke, and EndAudioLoad finishes on the
        /// dispatcher.
        /// </summary>
        public IAsyncResult BeginAudioLoad(int pageSize, int pageCount, bool refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            if (!refresh && _audioStreams != null)
            {
                if (callback != null)
                {
                    CompletedAsyncResult done = new CompletedAsyncResult();
                    done.AsyncState = state;
                    callback(done);
                }
                return null;
            }
            else
            {
                // Stored before the worker starts, since EndAudioLoad marshals to this dispatcher;
                // a later load of either kind replaces it.
                _loadDispatcher = dispatcher;
                bool audioLoadSkipped = false;
                Action load = () =>
                {
                    _audioLoaded = false;
                    lock (this)
                    {
                        if (_audioLoaded)
                        {
                            CompletedAsyncResult done = new CompletedAsyncResult();
                            done.AsyncState = state;
                            // Marks the skip so the completion callback below doesn't call
                            // EndAudioLoad a second time for the same load.
                            audioLoadSkipped = true;
                            EndAudioLoad(done, callback);
                            return;
                        }
                        // The list is constructed on the dispatcher's thread while the worker
                        // waits, and then configured from the worker while the lock on this entry
                        // is still held.
                        dispatcher.Invoke(new Action(() =>
                        {
                            _audioStreams = new FileListView();
                        }));
                        if (_audioStreams.PageSize != pageSize)
                        {
                            _audioStreams.PageSize = pageSize;
                            _audioStreams.BatchSize = pageSize;
                        }
                        if (_audioStreams.CurrentPageIndex != pageCount)
                            _audioStreams.CurrentPageIndex = pageCount;
                    }
                };
                // Completion callback of the background delegate; it hands over to EndAudioLoad,
                // which moves to the dispatcher thread.
                AsyncCallback loaded = (IAsyncResult ar) =>
                {
                    if (!audioLoadSkipped) EndAudioLoad(ar, callback);
                };
                return load.BeginInvoke(loaded, state);
            }
        }

        /// <summary>
        /// Precondition: a Begin call must have stored _loadDispatcher. Called away from that
        /// dispatcher's thread, it re-invokes itself there synchronously with the same arguments.
        /// On that thread it reloads the audio list and then passes result to the callback, so
        /// callers see a reloaded list when notified.
        /// </summary>
        public void EndAudioLoad(IAsyncResult result, AsyncCallback callback)
        {
            _audioLoaded = true;
            if (!_loadDispatcher.CheckAccess())
            {
                _loadDispatcher.Invoke(new AsyncInvoker(EndAudioLoad), new object[] { result, callback });
            }
            else
            {
                _audioStreams.Reload();
                if (callback != null)
                    callback(result);
            }
        }

        #endregion

        #region Video Streams

        /// <summary>
        /// Video counterpart of AudioStreams: created lazily on first read, and reset only by
        /// assigning null.
        /// </summary>
        public FileListView6 VideoStreams
        {
            get
            {
                if (_videoStreams == null)
                    EnsureVideoPaging();
                return _videoStreams;
            }
            set
            {
                if (value == null)
                    _videoStreams = null;
            }
        }

        public void EnsureVideoPaging()
        {
            if (page != null && page.Parent != null)
                EnsureVideoPaging(page.Parent.PageSize, page.Parent.CurrentPageIndex, false);
            else
                EnsureVideoPaging(20, 50, false);
        }

        /// <summary>
        /// Same rules as EnsureAudioPaging(int, int, bool), for the FileListView6 video list.
        /// </summary>
        public void EnsureVideoPaging(int pageSize, int pageCount, bool refresh)
        {
            if (!refresh && _videoStreams != null)
                return;
            if (_videoStreams == null)
                _videoStreams = new FileListView6();
            if (_videoStreams.PageSize != pageSize)
            {
                _videoStreams.PageSize = pageSize;
                _videoStreams.BatchSize = pageSize;
            }
            if (_videoStreams.CurrentPageIndex != pageCount)
                _videoStreams.CurrentPageIndex = pageCount;
        }

        public IAsyncResult BeginVideoLoad(Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Parent != null)
                return BeginVideoLoad(page.Parent.PageSize, page.Parent.CurrentPageIndex, false, dispatcher, callback, state);
            else
                return BeginVideoLoad(20, 50, false, dispatcher, callback, state);
        }

        /// <summary>
        /// Mirrors BeginAudioLoad for the video list, with the same immediate callback and null
        /// return when a list exists and refresh is false.
        /// </summary>
        public IAsyncResult BeginVideoLoad(int pageSize, int pageCount, bool refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            if (!refresh && _videoStreams != null)
            {
                if (callback != null)
                {
                    CompletedAsyncResult done = new CompletedAsyncResult();
                    done.AsyncState = state;
                    callback(done);
                }
                return null;
            }
            else
            {
                // Shares _loadDispatcher with audio loads, so the dispatcher given to whichever
                // Begin call ran last is used by both End methods.
                _loadDispatcher = dispatcher;
                bool videoLoadSkipped = false;
                Action load = () =>
                {
                    _videoLoaded = false;
                    lock (this)
                    {
                        if (_videoLoaded)
                        {
                            CompletedAsyncResult done = new CompletedAsyncResult();
                            done.AsyncState = state;
                            videoLoadSkipped = true;
                            EndVideoLoad(done, callback);
                            return;
                        }
                        dispatcher.Invoke(new Action(() =>
                        {
                            _videoStreams = new FileListView6();
                        }));
                        if (_videoStreams.PageSize != pageSize)
                        {
                            _videoStreams.PageSize = pageSize;
                            _videoStreams.BatchSize = pageSize;
                        }
                        if (_videoStreams.CurrentPageIndex != pageCount)
                            _videoStreams.CurrentPageIndex = pageCount;
                    }
                };
                AsyncCallback loaded = (IAsyncResult ar) =>
                {
                    if (!videoLoadSkipped) EndVideoLoad(ar, callback);
                };
                return load.BeginInvoke(loaded, state);
            }
        }

        /// <summary>
        /// Same marshalling as EndAudioLoad; reloads the video list before calling back.
        /// </summary>
        public void EndVideoLoad(IAsyncResult result, AsyncCallback callback)
        {
            _videoLoaded = true;
            if (!_loadDispatcher.CheckAccess())
            {
                _loadDispatcher.Invoke(new AsyncInvoker(EndVideoLoad), new object[] { result, callback });
            }
            else
            {
                _videoStreams.Reload();
                if (callback != null)
                    callback(result);
            }
        }

        #endregion

        #region Override Media Interface

        protected override IDocumentEntity[] AdditionalItems
        {
            get { return base.AdditionalItems; }
        }

        /// <summary>
        /// Always true, whatever record is attached and whatever IsEditable says.
        /// </summary>
        public override bool IsReadOnly2
        {
            get { return true; }
        }

        /// <summary>
        /// Collects the documents of every filter host's paged document. When
        /// FileSystemSyncView.IsEnabled is false it also adds the documents of the audio and video
        /// lists, and reading those properties creates the lists if needed.
        /// </summary>
        public override IDocumentEntity[] Siblings
        {
            get
            {
                List<IPagedDocument> documents = new List<IPagedDocument>();
                foreach (PageHost host in Filters)
                    documents.Add(host.PagedDocument);

                // Union with an empty array yields the distinct documents, so two hosts sharing
                // one paged document contribute its entries once. Example: hosts holding A, B, A
                // give A, B.
                IPagedDocument[] merged = documents.Union(new IPagedDocument[0]).ToArray();
                List<IDocumentEntity> result = new List<IDocumentEntity>();
                foreach (IPagedDocument document in merged)
                    result.AddRange(document.GetDocuments());

                if (!FileSystemSyncView.IsEnabled)
                {
                    foreach (IPagedDocument document in new IPagedDocument[] { AudioStreams, VideoStreams })
                        result.AddRange(document.GetDocuments());
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Built once from the base filters. When FileSystemSyncView.IsEnabled is false it also
        /// gets two dynamic hosts whose Identifier values are the names Select, Search, Resolve and
        /// the related methods switch on. The setter accepts only null, which makes the next read
        /// rebuild the array.
        /// </summary>
        public override PageHost[] Filters
        {
            get
            {
                if (_filters == null)
                {
                    List<PageHost> filters = new List<PageHost>(base.Filters);
                    PageHost host;
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        // A configured ViewFactory supplies the host instance; without one a plain
                        // PageHost is used.
                        host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                        host.Kind = RecordKind.Value13;
                        host.ChildKind = RecordKind.Value13;
                        host.Identifier = "FileAudioStreams";
                        host.IsDynamic = true;
                        filters.Add(host);
                    }
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                        host.Kind = RecordKind.Value43;
                        host.ChildKind = RecordKind.Value43;
                        host.Identifier = "FileVideoStreams";
                        host.IsDynamic = true;
                        filters.Add(host);
                    }
                    _filters = filters.ToArray();
                }
                return _filters;
            }
            set
            {
                if (value == null)
                    _filters = null;
            }
        }

        #endregion

        #region Paging Requests

        /// <summary>
        /// Handles the two stream names synchronously and passes every other name to the base. For
        /// a stream name it returns null while FileSystemSyncView.IsEnabled is true, without asking
        /// the base. Otherwise it opens a wait on the parent list, rebuilds the list from the
        /// host's paging if refresh is set, binds it to host, returns its documents and closes the
        /// wait.
        /// </summary>
        public override IDocumentEntity[] Select(PageHost host, string name, bool refresh)
        {
            IDocumentEntity[] result;
            switch (name)
            {
                case "FileAudioStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        // Dropping the list first makes EnsureAudioPaging build a fresh one with
                        // the host's page size and index, instead of adjusting the old instance.
                        if (refresh)
                            _audioStreams = null;
                        EnsureAudioPaging(host.PageSize, host.CurrentPageIndex, refresh);
                        if (host != null)
                            host.PagedDocument = AudioStreams;
                        result = AudioStreams.GetDocuments();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                case "FileVideoStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        if (refresh)
                            _videoStreams = null;
                        EnsureVideoPaging(host.PageSize, host.CurrentPageIndex, refresh);
                        if (host != null)
                            host.PagedDocument = VideoStreams;
                        result = VideoStreams.GetDocuments();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                default:
                    return base.Select(host, name, refresh);
            }
        }

        /// <summary>
        /// Asynchronous counterpart of Select. It opens the wait on the parent list but doesn't
        /// close it; the wait stays open until a later EndWait, such as the one Collect makes for
        /// the same name. Whether it returns null or an IAsyncResult follows BeginAudioLoad and
        /// BeginVideoLoad.
        /// </summary>
        public override IAsyncResult BeginSelect(PageHost host, string name, bool refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (name)
            {
                case "FileAudioStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        if (refresh)
                            _audioStreams = null;
                        return BeginAudioLoad(host.PageSize, host.CurrentPageIndex, refresh, dispatcher, callback, state);
                    }
                    return null;
                case "FileVideoStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        if (refresh)
                            _videoStreams = null;
                        return BeginVideoLoad(host.PageSize, host.CurrentPageIndex, refresh, dispatcher, callback, state);
                    }
                    return null;
                default:
                    return base.BeginSelect(host, name, refresh, dispatcher, callback, state);
            }
        }

        /// <summary>
        /// Reads the list already loaded for a stream name, binds it to host, and calls EndWait
        /// without ever opening a wait or reloading; refresh is passed on only to the base. Reading
        /// AudioStreams or VideoStreams here creates the list with default paging if no load has
        /// run.
        /// </summary>
        public override IDocumentEntity[] Collect(PageHost host, string name, bool refresh)
        {
            IDocumentEntity[] result;
            switch (name)
            {
                case "FileAudioStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (host != null)
                            host.PagedDocument = AudioStreams;
                        result = AudioStreams.GetDocuments();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                case "FileVideoStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (host != null)
                            host.PagedDocument = VideoStreams;
                        result = VideoStreams.GetDocuments();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                default:
                    return base.Collect(host, name, refresh);
            }
        }

        /// <summary>
        /// Same flow as Select, but returns every page source of the list through GetAllPages
        /// rather than its documents.
        /// </summary>
        public override IPageSource[] Search(PageHost host, string name, bool refresh)
        {
            IPageSource[] result;
            switch (name)
            {
                case "FileAudioStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        if (refresh)
                            _audioStreams = null;
                        EnsureAudioPaging(host.PageSize, host.CurrentPageIndex, refresh);
                        if (host != null)
                            host.PagedDocument = AudioStreams;
                        result = AudioStreams.GetAllPages();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                case "FileVideoStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        if (refresh)
                            _videoStreams = null;
                        EnsureVideoPaging(host.PageSize, host.CurrentPageIndex, refresh);
                        if (host != null)
                            host.PagedDocument = VideoStreams;
                        result = VideoStreams.GetAllPages();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                default:
                    return base.Search(host, name, refresh);
            }
        }

        /// <summary>
        /// Starts the same background load as BeginSelect and leaves the wait open; Lookup reads
        /// GetAllPages and calls EndWait without opening a wait.
        /// </summary>
        public override IAsyncResult BeginSearch(PageHost host, string name, bool refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (name)
            {
                case "FileAudioStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        if (refresh)
                            _audioStreams = null;
                        return BeginAudioLoad(host.PageSize, host.CurrentPageIndex, refresh, dispatcher, callback, state);
                    }
                    return null;
                case "FileVideoStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        if (refresh)
                            _videoStreams = null;
                        return BeginVideoLoad(host.PageSize, host.CurrentPageIndex, refresh, dispatcher, callback, state);
                    }
                    return null;
                default:
                    return base.BeginSearch(host, name, refresh, dispatcher, callback, state);
            }
        }

        /// <summary>
        /// Counterpart of Collect that returns GetAllPages instead of documents.
        /// </summary>
        public override IPageSource[] Lookup(PageHost host, string name, bool refresh)
        {
            IPageSource[] result;
            switch (name)
            {
                case "FileAudioStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (host != null)
                            host.PagedDocument = AudioStreams;
                        result = AudioStreams.GetAllPages();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                case "FileVideoStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (host != null)
                            host.PagedDocument = VideoStreams;
                        result = VideoStreams.GetAllPages();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                default:
                    return base.Lookup(host, name, refresh);
            }
        }

        /// <summary>
        /// Same flow as Search, limited to the list's current pages through GetCurrentPages.
        /// </summary>
        public override IPageSource[] Resolve(PageHost host, string name, bool refresh)
        {
            IPageSource[] result;
            switch (name)
            {
                case "FileAudioStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        if (refresh)
                            _audioStreams = null;
                        EnsureAudioPaging(host.PageSize, host.CurrentPageIndex, refresh);
                        if (host != null)
                            host.PagedDocument = AudioStreams;
                        result = AudioStreams.GetCurrentPages();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                case "FileVideoStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        if (refresh)
                            _videoStreams = null;
                        EnsureVideoPaging(host.PageSize, host.CurrentPageIndex, refresh);
                        if (host != null)
                            host.PagedDocument = VideoStreams;
                        result = VideoStreams.GetCurrentPages();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                default:
                    return base.Resolve(host, name, refresh);
            }
        }

        /// <summary>
        /// Same background load and open wait as BeginSelect; Find reads the current pages and
        /// calls EndWait.
        /// </summary>
        public override IAsyncResult BeginResolve(PageHost host, string name, bool refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (name)
            {
                case "FileAudioStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        if (refresh)
                            _audioStreams = null;
                        return BeginAudioLoad(host.PageSize, host.CurrentPageIndex, refresh, dispatcher, callback, state);
                    }
                    return null;
                case "FileVideoStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null)
                            page.Parent.BeginWait();
                        if (refresh)
                            _videoStreams = null;
                        return BeginVideoLoad(host.PageSize, host.CurrentPageIndex, refresh, dispatcher, callback, state);
                    }
                    return null;
                default:
                    return base.BeginResolve(host, name, refresh, dispatcher, callback, state);
            }
        }

        /// <summary>
        /// Counterpart of Collect that returns GetCurrentPages.
        /// </summary>
        public override IPageSource[] Find(PageHost host, string name, bool refresh)
        {
            IPageSource[] result;
            switch (name)
            {
                case "FileAudioStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (host != null)
                            host.PagedDocument = AudioStreams;
                        result = AudioStreams.GetCurrentPages();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                case "FileVideoStreams":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (host != null)
                            host.PagedDocument = VideoStreams;
                        result = VideoStreams.GetCurrentPages();
                        if (page != null)
                            page.Parent.EndWait();
                        return result;
                    }
                    return null;
                default:
                    return base.Find(host, name, refresh);
            }
        }

        /// <summary>
        /// For a stream name, moves the list forward by one page size and returns its items as page
        /// sources. Because found starts true, an empty array comes back when CanUndo is false and
        /// nothing moves. Null is returned only when MovePage reports no page or when
        /// FileSystemSyncView.IsEnabled is true. Example: with PageSize 20 it calls MovePage(20).
        /// </summary>
        public override IPageSource[] FindByName(string name)
        {
            bool found = true;
            List<IPageSource> result;
            switch (name)
            {
                case "FileAudioStreams":
                    if (FileSystemSyncView.IsEnabled)
                        return null;
                    result = new List<IPageSource>();
                    if (AudioStreams.CanUndo)
                    {
                        AudioStreams.MovePage(AudioStreams.PageSize, out found);
                        if (found)
                        {
                            // foreach casts each item to SortableFileList, so any other item type
                            // throws InvalidCastException.
                            foreach (SortableFileList list in AudioStreams.Items)
                                result.Add(list);
                        }
                    }
                    return found ? result.ToArray() : null;
                case "FileVideoStreams":
                    if (FileSystemSyncView.IsEnabled)
                        return null;
                    result = new List<IPageSource>();
                    if (VideoStreams.CanUndo)
                    {
                        VideoStreams.MovePage(VideoStreams.PageSize, out found);
                        if (found)
                        {
                            // Video items are cast to SortableItemList5 in the same way.
                            foreach (SortableItemList5 list in VideoStreams.Items)
                                result.Add(list);
                        }
                    }
                    return found ? result.ToArray() : null;
                default:
                    return base.FindByName(name);
            }
        }

        /// <summary>
        /// Mirror of FindByName, gated on CanRedo and moving back by one page size, for example
        /// MovePage(-20) when PageSize is 20; the rules for an empty array and for null are the
        /// same.
        /// </summary>
        public override IPageSource[] FindByPath(string name)
        {
            bool found = true;
            List<IPageSource> result;
            switch (name)
            {
                case "FileAudioStreams":
                    if (FileSystemSyncView.IsEnabled)
                        return null;
                    result = new List<IPageSource>();
                    if (AudioStreams.CanRedo)
                    {
                        AudioStreams.MovePage(-AudioStreams.PageSize, out found);
                        if (found)
                        {
                            foreach (SortableFileList list in AudioStreams.Items)
                                result.Add(list);
                        }
                    }
                    return found ? result.ToArray() : null;
                case "FileVideoStreams":
                    if (FileSystemSyncView.IsEnabled)
                        return null;
                    result = new List<IPageSource>();
                    if (VideoStreams.CanRedo)
                    {
                        VideoStreams.MovePage(-VideoStreams.PageSize, out found);
                        if (found)
                        {
                            foreach (SortableItemList5 list in VideoStreams.Items)
                                result.Add(list);
                        }
                    }
                    return found ? result.ToArray() : null;
                default:
                    return base.FindByPath(name);
            }
        }

        #endregion
    }
    #endregion
    #endregion
}
