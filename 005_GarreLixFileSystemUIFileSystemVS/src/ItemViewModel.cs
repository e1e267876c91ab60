/*
 * Wraps a DataRecord5 entry as a WPF dependency object. It mirrors the entry's FileId and Value
 * into dependency properties and passes the entry's change notifications to listeners on the
 * dispatcher thread. Assigning Entity moves the record's PropertyChanged subscription and calls
 * BindEntity, which copies the record's values or clears them. The FileId and Value getters read
 * the record when UseEntityValues is set and otherwise read the dependency properties, and they
 * find a lost record again through the weakly held Owner by the last cached FileId. Edits mark the
 * item dirty and raise the static PendingUpdate flag, which is shared by all items.
 * GraphicCommands only declares two routed commands and passes its constructor arguments to
 * CommandBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class GraphicCommands : CommandBase<ItemViewModel>
    {
        /// <summary>
        /// Both commands are registered with GraphicCommands as owner type and are named after
        /// their own fields.
        /// </summary>
        public static readonly RoutedCommand _374765115 = new RoutedCommand("_374765115", typeof(GraphicCommands));
        public static readonly RoutedCommand __110778824 = new RoutedCommand("__110778824", typeof(GraphicCommands));
        // Methods
        private GraphicCommands(EntityHandler<ItemViewModel> exe, EntityFilter<ItemViewModel> prob)
            : base(exe, prob)
        {
        }

        /// <summary>
        /// Like the constructor above, this one is private, so only code inside GraphicCommands can
        /// create instances.
        /// </summary>
        private GraphicCommands(EntityHandler<ItemViewModel> exe, EntityFilter<ItemViewModel> prob, EntityMatcher<ItemViewModel>[] validators)
            : base(exe, prob, validators)
        {
        }

    }

    /// <summary>
    /// FileId, Value and the record-binding code reach dependency properties through
    /// InvokeOnDispatcher or GetOnDispatcher. Mode, IsSelected and Identifier call GetValue or
    /// SetValue directly and must be used on the object's own thread.
    /// </summary>
    public class ItemViewModel : DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        // Fields
        protected static readonly DependencyPropertyKey IdentifierPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(ItemViewModel), new UIPropertyMetadata("FileVectorGraphic"));
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(ContentMode), typeof(ItemViewModel), new UIPropertyMetadata(ContentMode.Normal));
        /// <summary>
        /// Shared by all items: any item marked dirty sets it, and binding a record to an item
        /// leaves it as it was.
        /// </summary>
        public static bool PendingUpdate = false;
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(ItemViewModel), new UIPropertyMetadata(false));
        public static readonly DependencyProperty NeedsRefreshProperty = DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(ItemViewModel), new UIPropertyMetadata(false));
        /// <summary>
        /// A single instance that RaisePropertyChanging passes for every event.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
        public static readonly DependencyProperty FileIdProperty = DependencyProperty.Register("FileId", typeof(string), typeof(ItemViewModel), new UIPropertyMetadata(null));
        /// <summary>
        /// Runs on the object's thread when the Value property changes, and does nothing when no
        /// entity is bound. During BindEntity's ClearValue the Entity getter returns null because
        /// isClearing is set. Otherwise the new text is written to the record with IsDeferred
        /// raised, so a change event the record raises meanwhile is forwarded at once by
        /// OnEntityPropertyChanged instead of going through NotifyOnDispatcher. When BindEntity
        /// copies the record's own Value, the Value setter finds it equal and leaves IsDirty false.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(ItemViewModel), new UIPropertyMetadata(null,
            new PropertyChangedCallback(
            delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                ItemViewModel entity = obj as ItemViewModel;
                if (entity.Entity == null) return;
                entity.Entity.IsDeferred = true;
                entity.Value = (string)e.NewValue;
                entity.Entity.IsDeferred = false;
            }
        )));
        /// <summary>
        /// Read-only: registered with the default "FileVectorGraphic", and only code holding the
        /// protected key can change it.
        /// </summary>
        public string Identifier { get { return (string)GetValue(IdentifierPropertyKey.DependencyProperty); } }
        public string DisplayName { get { return BuildDisplayName(true); } }
        private string BuildDisplayName(bool full)
        {
            // Example: FileId " A1 " gives "FileID = A1". A null FileId gives "FileID = ".
            return string.Format("FileID = {0}", (FileId ?? string.Empty).Trim());
        }
        public bool IsHidden { get { return false; } }
        private System.Collections.Generic.List<WeakReference> observers = new System.Collections.Generic.List<WeakReference>();
        /// <summary>
        /// The setter discards its value, so callers always get this same list.
        /// </summary>
        public System.Collections.Generic.List<WeakReference> Observers
        {
            get { return observers; }
            set
            {
            }
        }
        /// <summary>
        /// Goes through Entity, so reading it may look the record up through Owner.
        /// </summary>
        public RecordBase Record { get { return Entity; } }
        private WeakReference ownerReference = null;
        public ColumnLayouts.EntryFinder Owner
        {
            // Held weakly, so the getter returns null once the owner has been collected or if the
            // stored object is not an EntryFinder. Setting null stores a reference whose Target is
            // null.
            get { return ownerReference == null ? null : ownerReference.Target as ColumnLayouts.EntryFinder; }
            set { ownerReference = new WeakReference(value); }
        }
        public override string ToString()
        {
            return DisplayName;
        }
        public IPagedDocument Document { get { return page == null ? null : page.Host; } }
        private DataPage page = null;
        public DataPage Page
        {
            get { return page; }
            set { page = value; }
        }
        public ContentMode Mode
        {
            get { return (ContentMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        public bool IsHidden16 { get { return false; } }
        /// <summary>
        /// Copies the FileId getter's result into the record. When UseEntityValues is true that
        /// getter returns the record's own FileId, so the write only changes something when the
        /// item shows its own FileId property. Throws NullReferenceException when no record is
        /// bound.
        /// </summary>
        public void PushFileId()
        {
            dataRecord.FileId = FileId;
        }
        public object Tag = null;
        private bool isDirty = false;
        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                isDirty = value;
                // Setting false leaves the shared PendingUpdate untouched.
                if (value) PendingUpdate = true;
            }
        }
        /// <summary>
        /// With no record, reads give true and writes are dropped. Reading Entity here may bind a
        /// record found through Owner.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return Entity == null ? true : Entity.IsActive;
            }
            set
            {
                if (Entity == null) return;
                Entity.IsActive = value;
            }
        }
        /// <summary>
        /// Same rule as IsActive: true and write-ignored when no record is bound.
        /// </summary>
        public bool UseEntityValues
        {
            get
            {
                return Entity == null ? true : Entity.UseEntityValues;
            }
            set
            {
                if (Entity == null) return;
                Entity.UseEntityValues = value;
            }
        }
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// The getter reads the record, not the dependency property. The setter updates both, the
        /// property only for bindings, and each needs a bound record.
        /// </summary>
        public bool NeedsRefresh
        {
            get { return dataRecord.NeedsRefresh; }
            set { dataRecord.NeedsRefresh = value; SetValue(NeedsRefreshProperty, value); }
        }
        /// <summary>
        /// Created once in the constructor. The entity constructor chains to it with this(), so the
        /// delegate exists before Entity is assigned.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
        private DataRecord5 dataRecord = null;
        public DataEntry Entity
        {
            get
            {
                // Lazily rebinds. When no record is held and the item is not clearing, the owner
                // is asked for an entry by the last cached FileId, and a match is bound through
                // the setter; an entry that is not a DataRecord5 is ignored there, so null is
                // still returned. After Entity = null, cachedFileId keeps the old id, so a later
                // read can bind the same entry again.
                var owner = Owner;
                if (dataRecord == null && !isClearing && owner != null)
                {
                    DataEntry found = owner.FindEntry(cachedFileId);
                    if (found != null)
                        Entity = found;
                }
                return dataRecord;
            }
            set
            {
                if (value == dataRecord)
                    return;
                // Only a DataRecord5 or null is taken; other entries are ignored. The change handler
                // moves from the old record to the new one, so only the current record's events
                // reach this item.
                if (value is DataRecord5 || value == null)
                {
                    if (dataRecord != null)
                        dataRecord.PropertyChanged -= _delChanged;
                    dataRecord = value as DataRecord5;
                    if (dataRecord != null)
                        dataRecord.PropertyChanged += _delChanged;
                    BindEntity(dataRecord);
                }
            }
        }
        /// <summary>
        /// Copies the record's values or clears them on the dispatcher thread, blocking until that
        /// work is done. The record's FileId is also cached for later lookups. Setting
        /// ValueProperty runs its change callback, which finds that the record already holds that
        /// value.
        /// </summary>
        protected void BindEntity(DataEntry value)
        {
            if (dataRecord != null)
            {
                InvokeOnDispatcher((object state) =>
                {
                    SetValue(FileIdProperty, ((DataEntry)dataRecord).FileId);
                    cachedFileId = dataRecord.FileId;
                    SetValue(ValueProperty, dataRecord.Value);
                }
                );
            }
            else
            {
                InvokeOnDispatcher((object state) =>
                {
                    // isClearing stops the Entity getter from looking up a record while the
                    // ValueProperty callback runs for the cleared value, so the unbinding is not
                    // undone at once.
                    isClearing = true;
                    ClearValue(FileIdProperty);
                    ClearValue(ValueProperty);
                    isClearing = false;
                }
                );
            }
            // The view now matches the record, so the item flag is cleared. PendingUpdate is static
            // and shared by every item, so it is left as is because other items may have raised it.
            IsDirty = false;
        }
        private bool isClearing = false;
        private string cachedFileId = null;
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanging()
        {
            if (PropertyChanging != null) PropertyChanging(this, emptyChangingArgs);
        }
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// While a record is in deferred mode, its change is forwarded at once with the record as
        /// sender; other changes go through NotifyOnDispatcher. The sender must be a DataEntry.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var source = sender as DataEntry;
            if (source.IsDeferred)
            {
                if (PropertyChanged != null) PropertyChanged(sender, e);
            }
            else NotifyOnDispatcher(source, e);
        }
        /// <summary>
        /// Copies only the property named by the event, and only if it differs; a FileId change
        /// also refreshes cachedFileId, and other names just pass through. Listeners then get the
        /// event with the entity as sender, not this item. It reads dataRecord, so a record must
        /// still be bound.
        /// </summary>
        protected void NotifyOnDispatcher(DataEntry entity, System.ComponentModel.PropertyChangedEventArgs e)
        {
            InvokeOnDispatcher((object state) =>
            {
                switch (e.PropertyName)
                {
                    case "FileId":
                        if ((string)GetValue(FileIdProperty) != dataRecord.FileId)
                        {
                            SetValue(FileIdProperty, dataRecord.FileId);
                            cachedFileId = dataRecord.FileId;
                        }
                        break;
                    case "Value":
                        if ((string)GetValue(ValueProperty) != dataRecord.Value)
                        {
                            SetValue(ValueProperty, dataRecord.Value);
                        }
                        break;
                    default:
                        break;
                }
                if (PropertyChanged != null) PropertyChanged(entity, e);
            }
            );
        }
        /// <summary>
        /// From another thread, Dispatcher.Invoke blocks the caller at Background priority until
        /// the callback has run on the UI thread, and the one-element array passes a null state. On
        /// the UI thread the callback runs directly.
        /// </summary>
        private void InvokeOnDispatcher(System.Threading.SendOrPostCallback callback)
        {
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[1]);
            else
                callback(null);
        }
        /// <summary>
        /// Works like InvokeOnDispatcher but returns the callback's result cast to T.
        /// </summary>
        private T GetOnDispatcher<T>(DispatcherOperationCallback callback)
        {
            if (!Dispatcher.CheckAccess())
                return (T)Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[1]);
            else
                return (T)callback(null);
        }
        public static ItemViewModel Create() { return Create(false); }
        /// <summary>
        /// A full item gets a new DataRecord5 and is created only while
        /// FileSystemSyncView.IsInitialized is false; otherwise an exception is thrown. IsActive
        /// and UseEntityValues are turned off, so FileId and Value read from the item's own
        /// dependency properties. With emptyItem true no record is bound, and both flags read true.
        /// </summary>
        public static ItemViewModel Create(bool emptyItem)
        {
            ItemViewModel item = null;
            if (!emptyItem)
            {
                if (!FileSystemSyncView.IsInitialized)
                    item = new ItemViewModel(new DataRecord5());
                else
                    throw new System.Exception("");
                item.IsActive = false;
                item.UseEntityValues = false;
            }
            else
                item = new ItemViewModel();
            if (item != null)
            {
                // Set after the constructor, whose BindEntity call cleared IsDirty. New items therefore
                // start dirty and raise the shared flag.
                item.IsDirty = true;
            }
            return item;
        }
        public ItemViewModel()
        {
            _delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
        }
        public ItemViewModel(DataEntry entity)
            : this()
        {
            Entity = entity;
        }
        public void Initialize()
        {
        }
        public void Release()
        {
        }
        public string FileId
        {
            get
            {
                // With UseEntityValues set (also true when no record is bound), a missing record
                // is first looked up through Owner, and the record's FileId is returned if one is
                // bound. Otherwise the dependency property is read. The setter discards its value.
                return GetOnDispatcher<string>((object v) =>
                {
                    if (UseEntityValues)
                    {
                        if (dataRecord == null)
                        {
                            DataEntry found = Owner?.FindEntry(cachedFileId);
                            if (found != null) Entity = found;
                        }
                        if (dataRecord != null)
                        {
                            return dataRecord.FileId;
                        }
                    }
                    return (string)GetValue(FileIdProperty);
                });
            }
            set
            {
            }
        }
        public string Value
        {
            get
            {
                // Uses the same lookup order as FileId and returns the record's Value.
                return GetOnDispatcher<string>((object v) =>
                {
                    if (UseEntityValues)
                    {
                        if (dataRecord == null)
                        {
                            DataEntry found = Owner?.FindEntry(cachedFileId);
                            if (found != null) Entity = found;
                        }
                        if (dataRecord != null)
                        {
                            return dataRecord.Value;
                        }
                    }
                    return (string)GetValue(ValueProperty);
                });
            }
            set
            {
                // Requires a bound record and runs synchronously on the dispatcher thread. It
                // writes only on a real change, so setting the text the record already holds
                // leaves IsDirty as it is.
                InvokeOnDispatcher((object state) =>
                {
                    if (((DataEntry)dataRecord).Value != value)
                    {
                        ((DataEntry)dataRecord).Value = value;
                        IsDirty = true;
                        PendingUpdate = true;
                    }
                }
                );
            }
        }
        public FileItemViewModel ProxyNode
        {
            get
            {
                // The cached proxy is reused until its DataContext record reports NeedsRefresh, or
                // when none is cached. It is then fetched again from ShareSink by the current
                // FileId, which may give a different node or null.
                if (proxyNode != null && !((RecordBase)proxyNode.DataContext).NeedsRefresh)
                    return proxyNode;
                else
                {
                    proxyNode = FileSystemSyncView.ShareSink.FindItemByKey(FileId);
                    return proxyNode;
                }
            }
            set
            {
                // Before initialization, the proxy's DataContext is also stored on the record as a
                // FileEntry8, or as null if it is another type. This needs a bound DataRecord5 and
                // a non-null value.
                if (!FileSystemSyncView.IsInitialized)
                    (Entity as DataRecord5).ProxyNode = value.DataContext as Data.FileSystemVShellDB.FileEntry8;
                proxyNode = value;
            }
        }
        public IDocumentEntity[] Children
        {
            get
            {
                // ExtraChildren returns null here, so the result is ProxyNode alone. The other
                // branch would append the extra entries and drop duplicates through Union.
                if (ExtraChildren == null || ExtraChildren.Length == 0) { return new IDocumentEntity[1] { ProxyNode }; }
                else
                    return new IDocumentEntity[1] { ProxyNode }.Union(ExtraChildren).ToArray();
            }
        }
        private FileItemViewModel proxyNode = null;
        public void Save(RecordKind[] kinds = null)
        {
        }

        public void Discard()
        {
        }
        protected IDocumentEntity[] ExtraChildren { get { return null; } }
        private PageHost[] filters = null;
        public PageHost[] Filters
        {
            get
            {
                // Created lazily as an empty array. The setter accepts only null, which makes the
                // next read create a new empty array; other values are dropped.
                if (filters == null)
                {
                    filters = new PageHost[] { };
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
        /// Select, Collect, Search, Lookup, Resolve, Find, FindByName and FindByPath return a new
        /// empty array on each call. The Begin methods return null without calling the callback.
        /// </summary>
        public IDocumentEntity[] Select(PageHost view, string filter, bool Refresh)
        {
            return new IDocumentEntity[] { };

        }
        public IAsyncResult BeginSelect(PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, Object state)
        {
            return null;
        }
        public IDocumentEntity[] Collect(PageHost view, string filter, bool Refresh)
        {
            return new IDocumentEntity[] { };

        }
        public bool IsReadOnly2 { get { return false; } }
        public IDocumentEntity[] Siblings { get { return new IDocumentEntity[] { }; } }
        public IPageSource[] Search(PageHost view, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }
        public IAsyncResult BeginSearch(PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, Object state)
        {
            return null;
        }
        public IPageSource[] Lookup(PageHost view, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }
        public IPageSource[] Resolve(PageHost view, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }
        public IAsyncResult BeginResolve(PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, Object state)
        {
            return null;
        }
        public IPageSource[] Find(PageHost view, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }
        public IPageSource[] FindByName(string filter) { return new IPageSource[] { }; }
        public IPageSource[] FindByPath(string filter) { return new IPageSource[] { }; }
        /// <summary>
        /// Sets NeedsRefresh on the record directly, so unlike the NeedsRefresh setter it leaves
        /// NeedsRefreshProperty unchanged. Throws when no record is bound or found through Owner.
        /// </summary>
        public void Commit()
        {
            Entity.NeedsRefresh = true;
        }
    }
}
