/*
 * Presents a CG.FileRecord29 as a WPF item. Ten record fields are copied into dependency
 * properties when the record is attached or raises PropertyChanged, and most property callbacks
 * write edits back with the record marked IsDeferred, so the echo is passed on rather than copied
 * again. Property reads and writes run on the item's Dispatcher, through a blocking Invoke when
 * called from another thread, and the record is loaded on demand from ParentContextRef by
 * entityKey. While FileSystemSyncView.IsInitialized is false, a FileEMails list backed by a
 * FileListFilter is served. BeginSelect, BeginSearch and BeginResolve call
 * page.Document.BeginUpdate without EndUpdate, and Collect, Lookup and Find call EndUpdate without
 * BeginUpdate.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using CG = GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Default implementation 
    /// </summary>
    public partial class FilterItem : FileItemView, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Always yields the base DisplayName, because GetDisplayName ignores its stripFolder
        /// argument, so passing true here changes nothing.
        /// </summary>
        public override string DisplayName { get { return GetDisplayName(true); } }

        private string GetDisplayName(bool stripFolder)
        {
            return  base.DisplayName;
        }
        #region constructor

        /// <summary>
        /// The group this item is shown in. When it and its Document are set, their PageSize and
        /// CurrentPageIndex seed the paging filter, and the list methods wrap their work in
        /// Document.BeginUpdate and EndUpdate. When it is null, EnsurePaging and BeginRefresh fall
        /// back to 20 and 50, and no update is opened.
        /// </summary>
        public ItemGroup page { get { return pageGroup; } set { pageGroup = value; } }
        private ItemGroup pageGroup = null;
        /// <summary>
        /// Created once per item, so the same handler added to one record's PropertyChanged can be
        /// taken off again when DataContext moves to another record or to null.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;

        /// <summary>
        /// Contstructor
        /// </summary>
        public FilterItem()
        {
            // The entity constructor chains here first, so the handler exists before its
            // DataContext assignment hooks it onto the record.
            _delChanged = new PropertyChangedEventHandler(OnRecordPropertyChanged);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="entity">The data entity</param>
        public FilterItem(CG.IFileEntry entity) : this()
        {
            // Goes through the overriding setter. A FileRecord29 is hooked and copied into the
            // dependency properties; any other entry type leaves record null, so later reads try
            // LoadEntity.
            DataContext = entity;
        }

        /// <summary>
        /// The attached record that every mirrored property reads and writes. It stays null until
        /// DataContext receives a FileRecord29, either directly or through the lazy load in the
        /// getters. The property setters dereference it, so they require it to be attached.
        /// </summary>
        private CG.FileRecord29 record = null;

        /// <summary>
        /// Raised only while OnEntityChanged clears the dependency properties. ClearValue fires the
        /// property callbacks, which read item.DataContext; without this flag that read would call
        /// LoadEntity and attach a record again in the middle of clearing.
        /// </summary>
        private Boolean isClearing = false;

        // The key the record is found again by: the item's EntryId, which follows the record's Label.
        private string entityKey { get { return this.EntryId; } }

        /// <summary>
        ///  Gets or sets the Lib entity.
        /// </summary>
        public override CG.IFileEntry DataContext
        {
            get
            {
                // Lazy load: with no record and no clearing in progress, the parent context is
                // asked for the entity by entityKey. A missing ParentContextRef or a null result
                // leaves record null, and the getter then returns null, which the property
                // callbacks treat as nothing to write.
                if (record == null && !isClearing)
                {
                    CG.IFileEntry item =  ParentContextRef?.LoadEntity(entityKey);
                    // Routed through the setter so a loaded entity is hooked and copied exactly
                    // like one assigned from outside; a result that is not a FileRecord29 is not
                    // kept.
                    if (item != null) DataContext = item;
                }
                return record;
            }
            set
            {
                // Assigning the record that is already attached returns here, so the handler is
                // never added twice and the same values are not copied again.
                if (value == record) return;
                // The old record is unhooked only when it is about to be replaced, by null or by
                // another FileRecord29. Passing an unsupported type keeps both the record and its
                // handler.
                if (record != null && (value == null || value is CG.FileRecord29)) record.PropertyChanged -= _delChanged;
                if (value == null) record = null;
                var val = value as CG.FileRecord29;
                // Only a FileRecord29 is taken; null releases record, and any other entry type
                // leaves it and its handler as they were. Neither reaches OnEntityChanged.
                if (val != null)
                {
                    record = val;
                    if (record != null) record.PropertyChanged += _delChanged;
                    // Copies the new record's fields into the dependency properties and lowers
                    // IsInitializing.
                    OnEntityChanged(record);
                }
            }
        }

        /// <summary>
        /// Base handling runs first. record is then set again from the argument, so a call with
        /// null or another entry type leaves the item without a record and clears every mirrored
        /// dependency property. Invoke blocks until the UI thread has run the copy or the clear, so
        /// that work is finished before IsInitializing is lowered.
        /// </summary>
        protected override void OnEntityChanged(CG.IFileEntry value)
        {
            base.OnEntityChanged(value);

            record = value as CG.FileRecord29;
            if (record != null)
            {
                SendOrPostCallback act = v =>
                {
                    // Each SetValue that changes a value fires that property's callback, which
                    // calls the CLR setter with IsDeferred raised. The setter finds that the
                    // record already holds the value and writes nothing, so attaching a record
                    // neither changes it nor raises the change flags.
                    SetValue(__1123658831Property, record.__1123658831);
                    SetValue(__187430618Property, record.__187430618);
                    SetValue(__1212549068Property, record.__1212549068);
                    SetValue(__301142522Property, record.__301142522);
                    // Dates are shown labelled Utc. The callback's round trip stays quiet because
                    // DateTime equality compares ticks and ignores Kind: 10:00 Utc equals the
                    // record's 10:00 Unspecified.
                    SetValue(__130370852Property, ConvertDateKind(record.__130370852, true));
                    SetValue(_865653210Property, record._865653210);
                    SetValue(_332149393Property, record._332149393);
                    SetValue(_2141031626Property, record._2141031626);
                    SetValue(_1924989523Property, record._1924989523);
                    SetValue(__702496624Property, ConvertDateKind(record.__702496624, true));
                };

                // From another thread, the copy is queued at Background priority and the caller
                // blocks until it has run; the single null argument fills the callback's one
                // parameter. On the UI thread it runs at once.
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                else
                    act.Invoke(null);
            }
            else
            {
                SendOrPostCallback act = v =>
                {
                    // Raised before the first ClearValue so the callbacks it triggers cannot
                    // reload the record through DataContext, and lowered after the last one.
                    isClearing = true;
                    ClearValue(__1123658831Property);
                    ClearValue(__187430618Property);
                    ClearValue(__1212549068Property);
                    ClearValue(__301142522Property);
                    ClearValue(__130370852Property);
                    ClearValue(_865653210Property);
                    ClearValue(_332149393Property);
                    ClearValue(_2141031626Property);
                    ClearValue(_1924989523Property);
                    ClearValue(__702496624Property);
                    isClearing = false;
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                else
                    act.Invoke(null);
            }

            // In this class every setter that writes a new value to the record raises both flags,
            // and only this method lowers IsInitializing. suppressNotifications is static and shared
            // by every FileItemView, so it is left as is because other items may have raised it.
            IsInitializing = false;
        }

        /// <summary>
        /// These override the base events, and this class raises them itself: from the Raise
        /// overrides below, from OnRecordPropertyChanged and from ForwardPropertyChanged.
        /// </summary>
        public override event PropertyChangingEventHandler PropertyChanging;
        public override event PropertyChangedEventHandler PropertyChanged;

        protected override void RaisePropertyChanging()
        {
            // Raises the event with one shared argument instance and does not name the property
            // that is changing.
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingArgs);
        }

        protected override void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Built once and reused for every PropertyChanging raised by any FilterItem.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// Handler hooked on the attached record. IsDeferred is true only while a
        /// dependency-property callback is writing the record, so that change goes straight to this
        /// item's subscribers with the record as sender and is not copied back into the property it
        /// came from. Any other change runs the base forwarding first and then this class's, which
        /// updates the matching dependency property. The sender must be a CG.RecordBase for the
        /// cast to succeed.
        /// </summary>
        private void OnRecordPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var data = sender as CG.IFileEntry;
            if (((CG.RecordBase)data).IsDeferred)
            {
                if (PropertyChanged != null)
                    PropertyChanged(sender, e);
            }
            else
            {
                base.ForwardPropertyChanged(data, e);
                this.ForwardPropertyChanged(data, e);
            }
        }

        /// <summary>
        /// Runs on the UI thread, blocking the caller when needed. For each of the ten mirrored
        /// names, the dependency property is set only when it differs from the record. Where that
        /// property has a callback, the callback passes the value to the setter, whose own
        /// comparison finds it equal and stops. PropertyChanged is then raised for every name,
        /// listed or not, with the record rather than this item as sender.
        /// </summary>
        protected override void ForwardPropertyChanged(CG.IFileEntry value, PropertyChangedEventArgs e)
        {
            SendOrPostCallback act = v =>
            {
                switch (e.PropertyName)
                {
                    case "__1123658831":
                        // String != compares contents, so an equal string held in a different
                        // instance does not cause a SetValue.
                        if ((string)this.GetValue(__1123658831Property) != record.__1123658831)
                        {
                            this.SetValue(__1123658831Property, record.__1123658831);

                        }
                        break;
                    case "__187430618":
                        if ((string)this.GetValue(__187430618Property) != record.__187430618)
                        {
                            this.SetValue(__187430618Property, record.__187430618);

                        }
                        break;
                    case "__1212549068":
                        if ((string)this.GetValue(__1212549068Property) != record.__1212549068)
                        {
                            this.SetValue(__1212549068Property, record.__1212549068);

                        }
                        break;
                    case "__301142522":
                        if ((string)this.GetValue(__301142522Property) != record.__301142522)
                        {
                            this.SetValue(__301142522Property, record.__301142522);

                        }
                        break;
                    case "__130370852":
                        // The record's date is relabelled Utc before the comparison. Nullable
                        // equality treats two nulls as equal and compares two values by ticks
                        // alone, so a change in Kind only is not propagated.
                        if (((Nullable<DateTime>)this.GetValue(__130370852Property) != ConvertDateKind(record.__130370852, true)))
                        {
                            this.SetValue(__130370852Property, ConvertDateKind(record.__130370852, true));

                        }
                        break;
                    case "_865653210":
                        if ((string)this.GetValue(_865653210Property) != record._865653210)
                        {
                            this.SetValue(_865653210Property, record._865653210);

                        }
                        break;
                    case "_332149393":
                        if ((string)this.GetValue(_332149393Property) != record._332149393)
                        {
                            this.SetValue(_332149393Property, record._332149393);

                        }
                        break;
                    case "_2141031626":
                        if ((string)this.GetValue(_2141031626Property) != record._2141031626)
                        {
                            this.SetValue(_2141031626Property, record._2141031626);

                        }
                        break;
                    case "_1924989523":
                        if ((string)this.GetValue(_1924989523Property) != record._1924989523)
                        {
                            this.SetValue(_1924989523Property, record._1924989523);

                        }
                        break;
                    case "__702496624":
                        if (((Nullable<DateTime>)this.GetValue(__702496624Property) != ConvertDateKind(record.__702496624, true)))
                        {
                            this.SetValue(__702496624Property, ConvertDateKind(record.__702496624, true));

                        }
                        break;
                }
                if (PropertyChanged != null)
                    PropertyChanged(value, e);
            };
            // Invoke blocks the thread that raised the record's event until the UI thread has
            // updated the property and raised PropertyChanged.
            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
            else
                act.Invoke(null);
        }

        /// <summary>
        ///  Create a new item.
        /// </summary>
        /// <returns>A new item of type <see cref="FilterItem"/></returns>
        public static FilterItem Create()
        {
            // Shorthand for a non-search item, which requires FileSystemSyncView.IsInitialized.
            return Create(false);
        }

        /// <summary>
        ///  Create a new item.
        /// </summary>
        /// <param name="isForSearch">if <c>True</c> is an instance for search, other way is <c>False</c></param>
        /// <returns>A new item of type <see cref="FilterItem"/></returns>
        public static FilterItem Create(bool isForSearch)
        {
            // A non-search item is built around a fresh FileRecord29 and starts hidden and not
            // editable, so its getters return dependency-property values and do not read the
            // record. A search item has no record until DataContext or a getter loads one.
            FilterItem item = null;
            if (!isForSearch)
            {
                // A non-search item can only be created once FileSystemSyncView.IsInitialized is
                // true; otherwise this throws.
                if (!FileSystemSyncView.IsInitialized) throw new Exception("");
                item = new FilterItem(new CG.FileRecord29());
                item.IsVisible = false;
                item.IsEditable = false;
                
            }
            else
            {
                item = new FilterItem();
            }
            if (item != null)
            {
                // Set after construction. The entity constructor's OnEntityChanged has already
                // lowered IsInitializing, so every created item is returned with the flag up until
                // the next OnEntityChanged.
                item.IsInitializing = true;
            }
            return item;
        }

        /// <summary>
        /// Empty overrides, so the base BeginLoad and EndLoad are not called for this item.
        /// </summary>
        public override void BeginLoad()
        {
        }

        public override void EndLoad()
        {
        }
        #endregion

        #region properties

        /// <summary>
        /// When the dependency property changes through a binding or SetValue, the new value is
        /// passed to the CLR setter, which writes the record only if it differs. IsDeferred is
        /// raised around that write so OnRecordPropertyChanged passes the record's event on and
        /// does not copy it back. Reading item.DataContext here may lazily load the record; with
        /// none, the change stays on the dependency property only.
        /// </summary>
        public static readonly DependencyProperty __1123658831Property = DependencyProperty.Register("__1123658831", typeof(string), typeof(FilterItem), new System.Windows.UIPropertyMetadata(null, (obj, e) =>
        {
            var item = obj as FilterItem;
            if (item.DataContext == null) return;
            ((CG.RecordBase)item.DataContext).IsDeferred = true;
            item.__1123658831 = (string)e.NewValue;
            ((CG.RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Editable items read the record, loading it first if needed. Items that are not editable,
        /// or that find no record, return the dependency-property value. From another thread the
        /// read is queued and the caller blocks for the result, which Invoke returns as an object.
        /// </summary>
        public string __1123658831
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback act = (v) =>
                    {
                        if (IsEditable)
                        {
                            if (record == null)
                            {
                                CG.IFileEntry item = ParentContextRef?.LoadEntity(entityKey);
                                if (item != null) DataContext = item;
                            }
                            if (record != null) return record.__1123658831;
                        }
                        return (string)this.GetValue(__1123658831Property);
                    };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (string)this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                }
                return (string)act.Invoke(null);
            }
            // On the UI thread, writes the record only when the value differs, then raises
            // IsInitializing and the static FileItemView.suppressNotifications. An equal value
            // changes nothing and raises no flag. Requires an attached record.
            set
            {
                SendOrPostCallback act = v =>
                {
                    if (record.__1123658831 != value)
                    {
                        record.__1123658831 = value;
                        // OnEntityChanged lowers IsInitializing again.
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    act.Invoke(value);
            }
        }

        /// <summary>
        /// Same round trip as __1123658831: the callback writes through the CLR setter while the
        /// record is marked IsDeferred.
        /// </summary>
        public static readonly DependencyProperty __187430618Property = DependencyProperty.Register("__187430618", typeof(string), typeof(FilterItem), new System.Windows.UIPropertyMetadata(null, (obj, e) =>
        {
            var item = obj as FilterItem;
            if (item.DataContext == null) return;
            ((CG.RecordBase)item.DataContext).IsDeferred = true;
            item.__187430618 = (string)e.NewValue;
            ((CG.RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Reads and writes follow the same rules as __1123658831.
        /// </summary>
        public string __187430618
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback act = (v) =>
                    {
                        if (IsEditable)
                        {
                            if (record == null)
                            {
                                CG.IFileEntry item = ParentContextRef?.LoadEntity(entityKey);
                                if (item != null) DataContext = item;
                            }
                            if (record != null) return record.__187430618;
                        }
                        return (string)this.GetValue(__187430618Property);
                    };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (string)this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                }
                return (string)act.Invoke(null);
            }
            set
            {
                SendOrPostCallback act = v =>
                {
                    if (record.__187430618 != value)
                    {
                        record.__187430618 = value;
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    act.Invoke(value);
            }
        }

        /// <summary>
        /// Same callback pattern, writing __1212549068 through its CLR setter.
        /// </summary>
        public static readonly DependencyProperty __1212549068Property = DependencyProperty.Register("__1212549068", typeof(string), typeof(FilterItem), new System.Windows.UIPropertyMetadata(null, (obj, e) =>
        {
            var item = obj as FilterItem;
            if (item.DataContext == null) return;
            ((CG.RecordBase)item.DataContext).IsDeferred = true;
            item.__1212549068 = (string)e.NewValue;
            ((CG.RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Reads from the record when editable, otherwise from the dependency property; writes only
        /// a differing value.
        /// </summary>
        public string __1212549068
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback act = (v) =>
                    {
                        if (IsEditable)
                        {
                            if (record == null)
                            {
                                CG.IFileEntry item = ParentContextRef?.LoadEntity(entityKey);
                                if (item != null) DataContext = item;
                            }
                            if (record != null) return record.__1212549068;
                        }
                        return (string)this.GetValue(__1212549068Property);
                    };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (string)this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                }
                return (string)act.Invoke(null);
            }
            set
            {
                SendOrPostCallback act = v =>
                {
                    if (record.__1212549068 != value)
                    {
                        record.__1212549068 = value;
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    act.Invoke(value);
            }
        }

        /// <summary>
        /// Same callback pattern, writing __301142522 through its CLR setter.
        /// </summary>
        public static readonly DependencyProperty __301142522Property = DependencyProperty.Register("__301142522", typeof(string), typeof(FilterItem), new System.Windows.UIPropertyMetadata(null, (obj, e) =>
        {
            var item = obj as FilterItem;
            if (item.DataContext == null) return;
            ((CG.RecordBase)item.DataContext).IsDeferred = true;
            item.__301142522 = (string)e.NewValue;
            ((CG.RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Same read and write rules as the other string properties.
        /// </summary>
        public string __301142522
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback act = (v) =>
                    {
                        if (IsEditable)
                        {
                            if (record == null)
                            {
                                CG.IFileEntry item = ParentContextRef?.LoadEntity(entityKey);
                                if (item != null) DataContext = item;
                            }
                            if (record != null) return record.__301142522;
                        }
                        return (string)this.GetValue(__301142522Property);
                    };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (string)this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                }
                return (string)act.Invoke(null);
            }
            set
            {
                SendOrPostCallback act = v =>
                {
                    if (record.__301142522 != value)
                    {
                        record.__301142522 = value;
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    act.Invoke(value);
            }
        }

        /// <summary>
        /// Nullable date property. Its callback hands the new value to the setter, which stores it
        /// relabelled Unspecified.
        /// </summary>
        public static readonly DependencyProperty __130370852Property = DependencyProperty.Register("__130370852", typeof(Nullable<DateTime>), typeof(FilterItem), new System.Windows.UIPropertyMetadata((Nullable<DateTime>)null, (obj, e) =>
        {
            var item = obj as FilterItem;
            if (item.DataContext == null) return;
            ((CG.RecordBase)item.DataContext).IsDeferred = true;
            item.__130370852 = (Nullable<DateTime>)e.NewValue;
            ((CG.RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Reads from the record are relabelled Utc, matching what OnEntityChanged and
        /// ForwardPropertyChanged put into the dependency property.
        /// </summary>
        public Nullable<DateTime> __130370852
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback act = (v) =>
                    {
                        if (IsEditable)
                        {
                            if (record == null)
                            {
                                CG.IFileEntry item = ParentContextRef?.LoadEntity(entityKey);
                                if (item != null) DataContext = item;
                            }
                            if (record != null) return ConvertDateKind(record.__130370852, true);
                        }
                        return (Nullable<DateTime>)this.GetValue(__130370852Property);
                    };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (Nullable<DateTime>)this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                }
                return (Nullable<DateTime>)act.Invoke(null);
            }
            set
            {
                SendOrPostCallback act = v =>
                {
                    // Compares ticks only. A value that matches the stored date except for Kind is
                    // not written, so 10:00 Utc coming back from the dependency property leaves a
                    // 10:00 Unspecified record untouched and raises no flags.
                    if (record.__130370852 != value)
                    {
                        // Stored with Kind Unspecified and the same clock time, so 10:00 Utc is
                        // saved as 10:00 Unspecified.
                        record.__130370852 = ConvertDateKind(value, false);
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    act.Invoke(value);
            }
        }

        /// <summary>
        /// Same callback pattern, writing _865653210 through its CLR setter.
        /// </summary>
        public static readonly DependencyProperty _865653210Property = DependencyProperty.Register("_865653210", typeof(string), typeof(FilterItem), new System.Windows.UIPropertyMetadata(null, (obj, e) =>
        {
            var item = obj as FilterItem;
            if (item.DataContext == null) return;
            ((CG.RecordBase)item.DataContext).IsDeferred = true;
            item._865653210 = (string)e.NewValue;
            ((CG.RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Same read and write rules as the other string properties.
        /// </summary>
        public string _865653210
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback act = (v) =>
                    {
                        if (IsEditable)
                        {
                            if (record == null)
                            {
                                CG.IFileEntry item = ParentContextRef?.LoadEntity(entityKey);
                                if (item != null) DataContext = item;
                            }
                            if (record != null) return record._865653210;
                        }
                        return (string)this.GetValue(_865653210Property);
                    };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (string)this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                }
                return (string)act.Invoke(null);
            }
            set
            {
                SendOrPostCallback act = v =>
                {
                    if (record._865653210 != value)
                    {
                        record._865653210 = value;
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    act.Invoke(value);
            }
        }

        /// <summary>
        /// Registered without a change callback, and the CLR setter below is empty. Values reach
        /// this property only from the record, through OnEntityChanged and ForwardPropertyChanged,
        /// and changes to it are never written to the record.
        /// </summary>
        public static readonly DependencyProperty _332149393Property = DependencyProperty.Register("_332149393", typeof(string), typeof(FilterItem), new System.Windows.UIPropertyMetadata(null));

        public string _332149393
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback act = (v) =>
                    {
                        if (IsEditable)
                        {
                            if (record == null)
                            {
                                CG.IFileEntry item = ParentContextRef?.LoadEntity(entityKey);
                                if (item != null) DataContext = item;
                            }
                            if (record != null) return record._332149393;
                        }
                        return (string)this.GetValue(_332149393Property);
                    };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (string)this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                }
                return (string)act.Invoke(null);
            }
            // Assignments are ignored, so the property always shows what came from the record.
            set
            {
            }
        }

        /// <summary>
        /// Like _332149393, this has no callback and an empty setter, so it only mirrors the
        /// record.
        /// </summary>
        public static readonly DependencyProperty _2141031626Property = DependencyProperty.Register("_2141031626", typeof(string), typeof(FilterItem), new System.Windows.UIPropertyMetadata(null));

        public string _2141031626
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback act = (v) =>
                    {
                        if (IsEditable)
                        {
                            if (record == null)
                            {
                                CG.IFileEntry item = ParentContextRef?.LoadEntity(entityKey);
                                if (item != null) DataContext = item;
                            }
                            if (record != null) return record._2141031626;
                        }
                        return (string)this.GetValue(_2141031626Property);
                    };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (string)this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                }
                return (string)act.Invoke(null);
            }
            // Assignments are ignored.
            set
            {
            }
        }

        /// <summary>
        /// Same callback pattern, writing _1924989523 through its CLR setter.
        /// </summary>
        public static readonly DependencyProperty _1924989523Property = DependencyProperty.Register("_1924989523", typeof(string), typeof(FilterItem), new System.Windows.UIPropertyMetadata(null, (obj, e) =>
        {
            var item = obj as FilterItem;
            if (item.DataContext == null) return;
            ((CG.RecordBase)item.DataContext).IsDeferred = true;
            item._1924989523 = (string)e.NewValue;
            ((CG.RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Same read and write rules as the other string properties.
        /// </summary>
        public string _1924989523
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback act = (v) =>
                    {
                        if (IsEditable)
                        {
                            if (record == null)
                            {
                                CG.IFileEntry item = ParentContextRef?.LoadEntity(entityKey);
                                if (item != null) DataContext = item;
                            }
                            if (record != null) return record._1924989523;
                        }
                        return (string)this.GetValue(_1924989523Property);
                    };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (string)this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                }
                return (string)act.Invoke(null);
            }
            set
            {
                SendOrPostCallback act = v =>
                {
                    if (record._1924989523 != value)
                    {
                        record._1924989523 = value;
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    act.Invoke(value);
            }
        }

        /// <summary>
        /// Second nullable date. It follows __130370852: shown labelled Utc and stored labelled
        /// Unspecified.
        /// </summary>
        public static readonly DependencyProperty __702496624Property = DependencyProperty.Register("__702496624", typeof(Nullable<DateTime>), typeof(FilterItem), new System.Windows.UIPropertyMetadata((Nullable<DateTime>)null, (obj, e) =>
        {
            var item = obj as FilterItem;
            if (item.DataContext == null) return;
            ((CG.RecordBase)item.DataContext).IsDeferred = true;
            item.__702496624 = (Nullable<DateTime>)e.NewValue;
            ((CG.RecordBase)item.DataContext).IsDeferred = false;
        }));

        /// <summary>
        /// Read as Utc from the record when editable, otherwise from the dependency property.
        /// </summary>
        public Nullable<DateTime> __702496624
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback act = (v) =>
                    {
                        if (IsEditable)
                        {
                            if (record == null)
                            {
                                CG.IFileEntry item = ParentContextRef?.LoadEntity(entityKey);
                                if (item != null) DataContext = item;
                            }
                            if (record != null) return ConvertDateKind(record.__702496624, true);
                        }
                        return (Nullable<DateTime>)this.GetValue(__702496624Property);
                    };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (Nullable<DateTime>)this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                }
                return (Nullable<DateTime>)act.Invoke(null);
            }
            set
            {
                SendOrPostCallback act = v =>
                {
                    // Compares ticks only, so a change of Kind alone is not written.
                    if (record.__702496624 != value)
                    {
                        record.__702496624 = ConvertDateKind(value, false);
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(act, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    act.Invoke(value);
            }
        }

       /// <summary>
       /// Changes only the Kind label, never the clock time, since DateTime.SpecifyKind does not
       /// convert. With frm true, 09:30 Local becomes 09:30 Utc for display; with frm false, 09:30
       /// Utc becomes 09:30 Unspecified for storage. A value already of the target Kind is returned
       /// as it is.
       /// </summary>
       private DateTime ConvertDateKind(DateTime dt, bool frm)
        {
          if (frm)
          {
            if (dt.Kind != DateTimeKind.Utc)
              return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
            else
              return dt;
          }
          else
          {
            if (dt.Kind != DateTimeKind.Unspecified)
              return DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
            else
              return dt;
          }
        }
        
        /// <summary>
        /// Null passes through unchanged; a value is relabelled by the overload above.
        /// </summary>
        private Nullable<DateTime> ConvertDateKind(Nullable<DateTime> dt, bool frm)
        {
          if (!dt.HasValue) return dt;
          return new Nullable<DateTime>( ConvertDateKind(dt.Value, frm) );
        }
        #endregion

        #region Base
        /// <summary>
        /// Save and Discard pass straight to the base implementation.
        /// </summary>
        public override void Save(RecordKind[] kinds = null)
        {
            base.Save(kinds);
        }
        public override void Discard()
        {
            base.Discard();
        }
        #endregion

        #region Custom method and properties

        /// <summary>
        /// The FileListFilter behind the FileEMails list. It is null until EnsurePaging or
        /// BeginRefresh builds it; reading Paging builds it on demand, and the list methods replace
        /// it when asked to refresh.
        /// </summary>
        private FileListFilter paging = null;
        /// <summary>
        /// Lowered when a background refresh starts and raised by EndRefresh. A refresh that finds
        /// it raised inside the lock treats the load as already done.
        /// </summary>
        private bool refreshCompleted = false;
        /// <summary>
        /// The dispatcher from the latest BeginRefresh that started a load. EndRefresh runs its
        /// final step on it, so overlapping refreshes all use the last one given.
        /// </summary>
        private Dispatcher refreshDispatcher = null;

        /// <summary>
        /// Reading builds the filter through EnsurePaging when none exists. The setter only accepts
        /// null, which drops the filter so the next read rebuilds it; a non-null value is ignored.
        /// </summary>
        public FileListFilter Paging
        {
          get
          {
            if (paging == null) EnsurePaging();
            return paging;
          }
          set
          {
            if (value == null) paging = null;
          }
        }
        /// <summary>
        /// Takes the size and index from the group's Document when there is one, else 20 and 50. It
        /// never forces a refresh, so an existing filter is kept as it is.
        /// </summary>
        public void EnsurePaging()
        {
            if (page != null && page.Document != null)
                EnsurePaging(page.Document.PageSize, page.Document.CurrentPageIndex, false);
            else
                EnsurePaging(20, 50, false);
          }
        /// <summary>
        /// Without Refresh, an existing filter is left alone. Otherwise the filter is created if
        /// missing, or reused and updated. PageSize and InitialPageSize are set together when the
        /// size differs, and the totalCount argument is stored as CurrentPageIndex. Example: a
        /// filter at PageSize 20 called with 50 and true ends with both sizes at 50.
        /// </summary>
        public void EnsurePaging(int pageSize, int totalCount, bool Refresh)
        {
            if (!Refresh && paging != null) return;
            if (paging == null)
              paging = new FileListFilter();
            if (paging.PageSize != pageSize)
            {
                paging.PageSize = pageSize;
                paging.InitialPageSize = pageSize;
            }
            if (paging.CurrentPageIndex != totalCount)
                paging.CurrentPageIndex = totalCount;
        }
  /// <summary>
  /// Same defaults as EnsurePaging(): the group's Document values, or 20 and 50, with no forced
  /// refresh.
  /// </summary>
  public IAsyncResult BeginRefresh(Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Document != null)
                return BeginRefresh(page.Document.PageSize, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
            else
                return BeginRefresh(20, 50, false, dispatcher, callback, state);
        }
        public IAsyncResult BeginRefresh(int pageSize, int totalCount, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            // Nothing to load. The callback, if any, gets a CompletedAsyncResult carrying state at
            // once on the calling thread, and the method returns null, so callers cannot use the
            // return value to wait.
            if (!Refresh && paging != null)
            {
                if (callback != null)
                {
                    CompletedAsyncResult result = new CompletedAsyncResult();
                    result.AsyncState = state;
                    callback.Invoke(result);
                }
                return null;
            }
            // Kept for EndRefresh, which runs its final step on this dispatcher.
            refreshDispatcher = dispatcher;
            // Set by the worker when it completes the refresh itself, so the BeginInvoke
            // completion does not call EndRefresh a second time.
            bool loadSkipped = false;
            Action action = new Action(delegate()
            {
                // Lowered before the lock is taken. If another refresh's EndRefresh runs before
                // this worker gets the lock, the flag is found raised and this load is skipped.
                refreshCompleted = false;
                lock (this)
                {
                    if (refreshCompleted)
                    {
                        var result = new CompletedAsyncResult();
                        result.AsyncState = state;
                        loadSkipped = true;
                        this.EndRefresh(result, callback);
                        return;
                    }
                    // The new filter is built on the dispatcher's thread while the worker blocks.
                    // Its size and index are then set from the worker, still holding the lock on
                    // this item.
                    dispatcher.Invoke(new Action(delegate()
                    {
                        paging = new FileListFilter();
                    }));
                    if (paging.PageSize != pageSize)
                    {
                        paging.PageSize = pageSize;
                        paging.InitialPageSize = pageSize;
                    }
                    if (paging.CurrentPageIndex != totalCount)
                        paging.CurrentPageIndex = totalCount;
                }
            });
            // Action.BeginInvoke runs the worker on a thread-pool thread. Its completion calls
            // EndRefresh with the real IAsyncResult unless the worker already finished through the
            // skipped path.
            return action.BeginInvoke(new AsyncCallback(ar => { if (!loadSkipped) this.EndRefresh(ar, callback); }), state);
        }
        /// <summary>
        /// Marks the refresh done, then continues on refreshDispatcher. From another thread it
        /// calls itself there through a blocking Invoke and returns. On that thread the filter is
        /// reloaded, and the caller's callback, if any, runs there too.
        /// </summary>
        public void EndRefresh(IAsyncResult ar, AsyncCallback callback)
        {
            refreshCompleted = true;
            if (!refreshDispatcher.CheckAccess())
            {
                refreshDispatcher.Invoke(new AsyncInvoker(EndRefresh), new object[] { ar, callback });
                return;
            }
            paging.Reload();
            if (callback != null) callback(ar);
        }
        #endregion

        #region Generated_Methods

        #region List_Cell load

        #region Siblings

        /// <summary>
        /// No items are added beyond the base's.
        /// </summary>
        protected override IDocumentEntity[] AdditionalItems
        {
            get
            {
                return base.AdditionalItems;
            }
        }

        #endregion
        #endregion

        #region ReadOnly
        /// <summary>
        /// Reports this item as read-only in every case.
        /// </summary>
        public override bool IsReadOnly2 { get { return true; } }
        #endregion

        #region Siblings
        /// <summary>
        /// Gathers related entities. Each filter host's paged document is taken once, since Union
        /// drops repeats, and the documents of each are concatenated in host order.
        /// </summary>
        public override IDocumentEntity[] Siblings
      {
        get
        {
          var lr =Filters;
          var d = new List<IPagedDocument>();
          foreach (var l in lr)
            d.Add(l.PagedDocument);
          IPagedDocument[] extra = new IPagedDocument[] { };
          var documents = d.Union(extra).ToArray();

          var info = new List<IDocumentEntity>();
          foreach (var l in documents)
            info.AddRange(l.GetDocuments());
            // This if governs the AddRange below the blank line. Paging's documents are appended
            // only while FileSystemSyncView.IsInitialized is false, and reading Paging builds the
            // filter if none exists.
            if (!FileSystemSyncView.IsInitialized)

                info.AddRange(new IPagedDocument[] { Paging }[0].GetDocuments());
          return info.ToArray();
        }
      }
        #endregion

        #region List_Info_load
        private PageHost[] filters = null;

        /// <summary>
        /// Metadata for the list(s) of data that content the entity
        /// </summary>
        public override PageHost[] Filters
        {
            get
            {
                // Built on first read and cached: the base hosts, plus one collapsed FileEMails
                // host from ViewFactory or a plain PageHost while FileSystemSyncView.IsInitialized
                // is false. IsInitialized is checked only at that first build. Setting null forces
                // a rebuild, and any other value is ignored.
                if (filters == null)
                {
                    List<PageHost> List = new List<PageHost>(base.Filters);
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        var info = FileSystemSyncView.ViewFactory != null ? FileSystemSyncView.ViewFactory.Create() : new PageHost();
                        info.SourceKind = RecordKind.All;
                        info.TargetKind = RecordKind.All;
                        // The same string the list methods below switch on.
                        info.Identifier = "FileEMails";
                        info.IsExpanded = false;
                        List.Add(info);
                    }
                    filters = List.ToArray();
                }
                return filters;
            }
            set
            {
                if (value == null) filters = null;
            }
        }

        /// <summary>
        /// Synchronous load for FileEMails; returns null once FileSystemSyncView.IsInitialized is
        /// true. Refresh drops the filter first, so EnsurePaging builds a new one from the host's
        /// size and index. The host is then pointed at the filter and its documents are returned,
        /// all inside BeginUpdate and EndUpdate on the group's Document. Other names go to the
        /// base.
        /// </summary>
        public override IDocumentEntity[] Select(PageHost host, string queryOptions, bool Refresh)
        {
            switch (queryOptions)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginUpdate();
                    if (Refresh) Paging = null;
                    EnsurePaging(host.PageSize, host.CurrentPageIndex, Refresh);
                    if (host != null) host.PagedDocument = Paging;
                    var items = Paging.GetDocuments();
                    if (page != null) page.Document.EndUpdate();
                    return items;
            }
            return base.Select(host, queryOptions, Refresh);
        }

        /// <summary>
        /// Opens the update on the group's Document and starts BeginRefresh with the host's size
        /// and index, but returns without EndUpdate; Collect for the same name closes it. With
        /// Refresh false and a filter in place, BeginRefresh calls back at once and returns null.
        /// </summary>
        public override IAsyncResult BeginSelect(PageHost host, string queryOptions, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (queryOptions)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginUpdate();
                    if (Refresh) Paging = null;
                    return BeginRefresh(host.PageSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
            }
            return base.BeginSelect(host, queryOptions, Refresh, dispatcher, callback, state);
        }

        /// <summary>
        /// Closes what BeginSelect opened. It hands the current filter to the host, returns its
        /// documents and calls EndUpdate, without refreshing; a missing filter is built through
        /// Paging with the default size and index.
        /// </summary>
        public override IDocumentEntity[] Collect(PageHost host, string queryOptions, bool Refresh)
        {
            switch (queryOptions)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized) return null;
                    if (host != null) host.PagedDocument = Paging;
                    var items = Paging.GetDocuments();
                    if (page != null) page.Document.EndUpdate();
                    return items;
            }
            return base.Collect(host, queryOptions, Refresh);
        }

        /// <summary>
        /// Like Select, but returns every page through GetAllPages.
        /// </summary>
        public override IPageSource[] Search(PageHost host, string queryOptions, bool Refresh)
        {
            switch (queryOptions)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginUpdate();
                    if (Refresh) Paging = null;
                    EnsurePaging(host.PageSize, host.CurrentPageIndex, Refresh);
                    if (host != null) host.PagedDocument = Paging;
                    var items = Paging.GetAllPages();
                    if (page != null) page.Document.EndUpdate();
                    return items;
            }
            return base.Search(host, queryOptions, Refresh);
        }

        /// <summary>
        /// Like BeginSelect; Lookup is the call that ends its update.
        /// </summary>
        public override IAsyncResult BeginSearch(PageHost host, string queryOptions, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (queryOptions)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginUpdate();
                    if (Refresh) Paging = null;
                    return BeginRefresh(host.PageSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
            }
            return base.BeginSearch(host, queryOptions, Refresh, dispatcher, callback, state);
        }

        /// <summary>
        /// Closes what BeginSearch opened: all pages of the current filter, then EndUpdate.
        /// </summary>
        public override IPageSource[] Lookup(PageHost host, string queryOptions, bool Refresh)
        {
            switch (queryOptions)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized) return null;
                    if (host != null) host.PagedDocument = Paging;
                    var items = Paging.GetAllPages();
                    if (page != null) page.Document.EndUpdate();
                    return items;
            }
            return base.Lookup(host, queryOptions, Refresh);
        }

        /// <summary>
        /// Like Select, but returns only the current pages through GetCurrentPages.
        /// </summary>
        public override IPageSource[] Resolve(PageHost host, string queryOptions, bool Refresh)
        {
            switch (queryOptions)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginUpdate();
                    if (Refresh) Paging = null;
                    EnsurePaging(host.PageSize, host.CurrentPageIndex, Refresh);
                    if (host != null) host.PagedDocument = Paging;
                    var items = Paging.GetCurrentPages();
                    if (page != null) page.Document.EndUpdate();
                    return items;
            }
            return base.Resolve(host, queryOptions, Refresh);
        }

        /// <summary>
        /// Like BeginSelect; Find ends its update.
        /// </summary>
        public override IAsyncResult BeginResolve(PageHost host, string queryOptions, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (queryOptions)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginUpdate();
                    if (Refresh) Paging = null;
                    return BeginRefresh(host.PageSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
            }
            return base.BeginResolve(host, queryOptions, Refresh, dispatcher, callback, state);
        }

        /// <summary>
        /// Closes what BeginResolve opened: the current pages of the existing filter, then
        /// EndUpdate.
        /// </summary>
        public override IPageSource[] Find(PageHost host, string queryOptions, bool Refresh)
        {
            switch (queryOptions)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized) return null;
                    if (host != null) host.PagedDocument = Paging;
                    var items = Paging.GetCurrentPages();
                    if (page != null) page.Document.EndUpdate();
                    return items;
            }
            return base.Find(host, queryOptions, Refresh);
        }

        /// <summary>
        /// Only when the filter reports CanUndo is it moved forward by one page size, by 20 when
        /// PageSize is 20, and the items then current are returned. If CanUndo is false the result
        /// is an empty array; if the move fails it is null. Reading Paging builds the filter if
        /// needed.
        /// </summary>
        public override IPageSource[] FindByName(string queryOptions)
        {
            var success = true;
            switch (queryOptions)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized) return null;
                    var pages = new List<IPageSource>();
                    if (Paging.CanUndo)
                    {
                      Paging.MovePage(Paging.PageSize, out success);
                      if (success)
                      {
                        foreach (var r in Paging.CurrentItems)
                          pages.Add(r);
                      }
                    }
                    return success ? pages.ToArray() : null;
            }
            return base.FindByName(queryOptions);
        }

        /// <summary>
        /// Counterpart of FindByName: gated on CanRedo, and it moves by minus one page size, so a
        /// PageSize of 20 gives a move of -20. The result is an empty array when CanRedo is false
        /// and null when the move fails.
        /// </summary>
        public override IPageSource[] FindByPath(string queryOptions)
        {
            var success = true;
            switch (queryOptions)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized) return null;
                    var pages = new List<IPageSource>();
                    if (Paging.CanRedo)
                    {
                      Paging.MovePage(-Paging.PageSize, out success);
                      if (success)
                      {
                        foreach (var r in Paging.CurrentItems)
                          pages.Add(r);
                      }
                    }
                    return success ? pages.ToArray() : null;
            }
            return base.FindByPath(queryOptions);
        }
        #endregion
        #endregion
    }
}
