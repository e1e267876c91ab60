/*
 * Wraps one record of the file-system database as a WPF DependencyObject so views can bind to it.
 * The record's fields are mirrored in dependency properties, and reads, writes and change
 * notifications are marshalled to the object's dispatcher thread. The record type depends on the
 * static FileSystemSyncView.IsInitialized flag: FolderEntry3 before it is set and FileEntry16
 * after, and many methods branch on it. Changes flow both ways. Record PropertyChanged events are
 * copied into the dependency properties, and dependency-property callbacks push binding edits back
 * into the record with RecordBase.IsDeferred raised, so the echo is not copied back again. The
 * wrapper also lazily builds seven paged child containers from the record's collections,
 * synchronously or through Begin/End pairs, and exposes five of them by title through Filters and
 * the Select, Collect, Search, Lookup, Resolve, Find, FindByName and FindByPath methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
#region Entities Classes

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class ColumnEntry2 : System.Windows.DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Reads the read-only dependency property through its key's DependencyProperty. This class
        /// never sets it through the key, so the getter yields the registered default
        /// "SecurityDomain".
        /// </summary>
        public string Identifier {
            get { return ((string)(GetValue(IdentifierProperty.DependencyProperty))); }
        }
        
        /// <summary>
        /// Text shown for the entry and returned by ToString. It is the trimmed Label, or an empty
        /// string when Label is null; for example, a Label of "  Reports " gives "Reports".
        /// </summary>
        public string DisplayName {
            get { return FormatLabel(true); }
        }

        /// <summary>
        /// Returns Label trimmed, with null mapped to an empty string, so the concatenation in
        /// BuildPath never meets a null segment.
        /// </summary>
        private string FormatLabel(bool forDisplay)
        {
            return string.Format("{0}",(Label == null ? "" : Label.Trim()));
        }

        public bool IsHidden {
            get {
                return false;
            }
        }

        public List<WeakReference> Observers
        {
            get { return observers; }
            set {}
        }

        /// <summary>
        /// The Entity object seen through its RecordBase type. It is null when no record is
        /// attached or the record is not a RecordBase. Reading it can trigger Entity's lazy
        /// re-fetch by key.
        /// </summary>
        public RecordBase Record {
            get { return Entity as RecordBase; }
        }

        /// <summary>
        /// Held through a WeakReference so the wrapper does not keep the source alive. The getter
        /// returns null when no source was set, when null was assigned, or once the source has been
        /// collected; in those cases the Entity getter and the field getters cannot re-fetch a
        /// released record.
        /// </summary>
        public ColumnCatalog.EntitySource DataSource
        {
            get { return dataSourceRef == null ? null : dataSourceRef.Target as ColumnCatalog.EntitySource; }
            set { dataSourceRef = new WeakReference(value); }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// The paging document currently selected in page, or null when no page model is set.
        /// </summary>
        public IPagedDocument Document
        {
            get { return page != null ? page.Selection : null; }
        }

        /// <summary>
        /// Page model whose Selection supplies PageWindow and CurrentPageIndex to the parameterless
        /// Load and BeginLoad overloads. Select and its sibling methods detach and reattach that
        /// Selection.
        /// </summary>
        public ItemListModel page
        {
            get { return _page; }
            set { _page = value; }
        }

        public ContentMode DisplayMode
        {
            get { return (ContentMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        public bool CanEdit
        {
            get { return false; }
        }

        /// <summary>
        /// Writes Name and Code, as read through their getters, back into the record, then points
        /// the parent wrapper at the record's own Parent. The record must be attached and of the
        /// type the current mode expects, because the result of the as cast is dereferenced
        /// directly.
        /// </summary>
        public void SyncToEntity()
        {
            entity.Name = Name;
            entity.Code = Code;
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Parent != null) Parent.Entity = (entity as FolderEntry3).Parent;
            }
            else
            {
                if (Parent != null) Parent.Entity = (entity as FileEntry16).Parent;
            }
        }

        /// <summary>
        /// Per-instance edit flag. Each field setter sets it when a value actually changes, and
        /// AttachEntity resets it after copying or clearing.
        /// </summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; if (value) SavePending = true; }
        }

        /// <summary>
        /// Backed by the record's IsHidden flag rather than by a field of its own. With no record
        /// attached it reads true, and writes are dropped.
        /// </summary>
        public bool IsExpanded
        {
            get { return Entity != null ? ((RecordBase)Entity).IsHidden : true; }
            set { if (Entity != null) ((RecordBase)Entity).IsHidden = value; }
        }

        /// <summary>
        /// Backed by the record's IsPinned flag, and true when no record is attached. Each field
        /// getter consults it: when true the value comes from the record, when false from the
        /// cached dependency property. This is why records built by CreateNew, which start with
        /// IsReady false, are read from the cache.
        /// </summary>
        public bool IsReady
        {
            get { return Entity != null ? ((RecordBase)Entity).IsPinned : true; }
            set { if (Entity != null) ((RecordBase)Entity).IsPinned = value; }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Reads the entity field directly, not the Entity property, so no lazy re-fetch happens
        /// and a record must be attached. The setter writes the record flag first and then mirrors
        /// it in NeedsRefreshProperty for binding. Parent treats a cached wrapper whose record has
        /// this flag set as stale.
        /// </summary>
        public bool NeedsRefresh
        {
            get { return ((RecordBase)entity).NeedsRefresh; }
            set
            {
                ((RecordBase)entity).NeedsRefresh = value;
                SetValue(NeedsRefreshProperty, value);
            }
        }

        #region Members

        // WeakReference list for WeakEvent pattern implementation
        private List<WeakReference> observers = new List<WeakReference>();

        private WeakReference dataSourceRef = null;

        private ItemListModel _page = null;

        public object Tag = null;

        private bool isDirty = false;

        /// <summary>
        /// Handler subscribed to the attached record's PropertyChanged in the Entity setter, and
        /// removed there when the record is replaced or released.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;

        /// <summary>
        /// The attached record, a FolderEntry3 or a FileEntry16 depending on the mode. It is null
        /// until a record is assigned or re-fetched, and assigning null to Entity resets it.
        /// </summary>
        private DataRecord7 entity = null;

        /// <summary>
        /// Set for the duration of AttachEntity's clear step. ClearValue runs the
        /// dependency-property callbacks, which read item.Entity. While this flag is up, the Entity
        /// getter skips its re-fetch from DataSource, so clearing cannot pull the record back in.
        /// </summary>
        private bool isClearing = false;

        /// <summary>
        /// Last known Name of the record, kept by AttachEntity and by Name change notifications.
        /// The Entity getter and the field getters pass it to DataSource.GetEntity to find the
        /// record again when the field is null.
        /// </summary>
        private string entityKey = null;

        /// <summary>
        /// Backs IsMarked, which the Filter getter and setter use to tell whether Filter has
        /// already gone through its first-read path.
        /// </summary>
        private bool isMarked = false;

        /// <summary>
        /// Cache for Parent, trusted until the cached wrapper's record reports NeedsRefresh.
        /// </summary>
        private ColumnEntry2 parent = null;

        /// <summary>
        /// Cache for Next, which follows the same NeedsRefresh rule as parent.
        /// </summary>
        private SecurityStorageViewModel next = null;

        /// <summary>
        /// Dispatcher passed to the most recent BeginLoad call of any kind; each EndLoad method
        /// marshals onto it. One field serves all seven kinds, so a later Begin call replaces the
        /// dispatcher that an earlier pending load will end on.
        /// </summary>
        private Dispatcher callDispatcher = null;

        /// <summary>
        /// Each container field below starts null and is built on first access by its Load or
        /// BeginLoad method. Save, Discard and a Refresh request reset it to null, so the next
        /// access rebuilds it. Each paired Completed flag is written by the worker and by the End
        /// method of that kind's asynchronous load.
        /// </summary>
        private ViewHost accountDomains = null;

        private bool accountDomainsCompleted = false;

        private FileSystemListView accountDomainItems = null;

        private bool accountDomainItemsCompleted = false;

        private ViewHost extAccountDomains = null;

        private bool extAccountDomainsCompleted = false;

        private PagedDataSource2 accessSecurityDomains = null;

        private bool accessSecurityDomainsCompleted = false;

        private AccessSecurityViewModel roleDomains = null;

        private bool roleDomainsCompleted = false;

        private PagedDataSource2 extSecurityDomains = null;

        private bool extSecurityDomainsCompleted = false;

        private ColumnCatalog securityDomains = null;

        private bool securityDomainsCompleted = false;

        /// <summary>
        /// Cached result of Filters, built on the first read and kept until null is assigned.
        /// </summary>
        private PageHost[] filters = null;

        /// <summary>
        /// Creates a wrapper with no record. Entity then stays null until it is assigned or
        /// re-fetched by key, and the field getters return the dependency-property values.
        /// </summary>
        public ColumnEntry2()
        {
            _delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
        }
        
        /// <summary>
        /// Attaches the record through the Entity setter. A record of the type the current mode
        /// does not expect is therefore ignored, and the wrapper stays empty.
        /// </summary>
        public ColumnEntry2(DataRecord7 entity) : this()
        {
            Entity = entity;
        }
        
        /// <summary>
        /// Lazily restores a released record. When the field is null and no clear is in progress,
        /// the getter asks DataSource for the record stored under entityKey. It attaches what it
        /// finds through the setter, which subscribes to the record and copies its fields.
        /// </summary>
        public DataRecord7 Entity
        {
            get 
            {
                if (entity == null && !isClearing)
                {
                    // Read once into a local because DataSource goes through a WeakReference whose
                    // target can be collected between two reads.
                    var ds = DataSource;
                    var o = ds == null ? null : ds.GetEntity(entityKey);
                    if (o != null) Entity = o;
                }
                return entity;
            }
            set 
            {
                // Reassigning the attached record is a no-op, so the record is not subscribed
                // twice and its fields are not copied again.
                if (value == entity) return;
                // Unsubscription runs before the new record's handler is added, so a record
                // replaced by another no longer reaches OnEntityPropertyChanged.
                if (entity != null && (value == null || (!FileSystemSyncView.IsInitialized ? value is FolderEntry3 : value is FileEntry16))) entity.PropertyChanged -= _delChanged;
                // Releasing a record does not call AttachEntity, so the dependency properties keep
                // the last copied values, and the next Entity read may re-fetch the record by
                // entityKey.
                if (value == null) entity = null;

                // The record type depends on the mode: FolderEntry3 before FileSystemSyncView is
                // initialized, FileEntry16 after. Null releases the record above; a value of the
                // other type passes neither check, so the field and its handler stay as they were.
                if (!FileSystemSyncView.IsInitialized)
                {
                    if (value is FolderEntry3)
                    {
                        entity = value as FolderEntry3;
                        if (entity != null) entity.PropertyChanged += _delChanged;
                        // Copies the new record's fields into the dependency properties after the
                        // handler is in place.
                        AttachEntity(entity);
                    }
                }
                else
                {
                    if (value is FileEntry16)
                    {
                        entity = value as FileEntry16;
                        if (entity != null) entity.PropertyChanged += _delChanged;
                        AttachEntity(entity);
                    }
                }
            }
        }

        /// <summary>
        /// Synchronises the dependency properties with the entity field, not with the value
        /// argument. With a record attached it copies the fields in; otherwise it clears them back
        /// to their defaults. Either step runs on this object's dispatcher, synchronously through
        /// Invoke at Background priority when called from another thread.
        /// </summary>
        protected void AttachEntity(DataRecord7 value)
        {
            if (entity != null)
            {
                // Each SetValue that changes a value runs that property's changed callback, which
                // writes the same value back through the wrapper's setter. The setter's inequality
                // check finds nothing changed, so the copy neither writes the record nor marks the
                // wrapper dirty.
                var apply = new SendOrPostCallback(state =>
                {
                    SetValue(NameProperty, entity.Name);
                    // The record's Name becomes the key used to find it again through DataSource.
                    entityKey = entity.Name;
                    SetValue(CodeProperty, entity.Code);
                    SetValue(PathProperty, entity.Path);
                    SetValue(IsEnabledProperty, entity.IsEnabled);
                    SetValue(IsReadOnlyProperty, entity.IsReadOnly);
                    SetValue(OwnerProperty, entity.Owner);
                    SetValue(LabelProperty, entity.Label);
                    // Filter is copied only while the record's filter is active. When the filter
                    // is inactive, the dependency property keeps its previous value, and the
                    // Filter getter serves the record's value later.
                    if (IsFilterActive)
                        if ((string)GetValue(FilterProperty) != entity.Filter)
                            SetValue(FilterProperty, entity.Filter);
                    SetValue(IsLockedProperty, entity.IsLocked);
                    // The expiry is marked as UTC on the way in, without shifting the clock time;
                    // see ConvertKind.
                    SetValue(ExpiresOnProperty, ConvertKind(entity.ExpiresOn, true));
                    SetValue(CommentProperty, entity.Comment);
                    SetValue(PriorityProperty, entity.Priority);
                });
                // Invoke blocks the calling thread until the dispatcher has run the copy, so
                // callers see the properties filled on return. The one-element argument array
                // passes null as the callback's state.
                if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(apply, DispatcherPriority.Background, new object[1]);
                else apply(null);
            }
            else
            {
                var clear = new SendOrPostCallback(state =>
                {
                    // Raised before the ClearValue calls because each one fires a changed callback
                    // that reads item.Entity.
                    isClearing = true;
                    this.ClearValue(NameProperty);
                    this.ClearValue(CodeProperty);
                    this.ClearValue(PathProperty);
                    this.ClearValue(IsEnabledProperty);
                    this.ClearValue(IsReadOnlyProperty);
                    this.ClearValue(OwnerProperty);
                    this.ClearValue(LabelProperty);
                    this.ClearValue(FilterProperty);
                    this.ClearValue(IsLockedProperty);
                    this.ClearValue(ExpiresOnProperty);
                    this.ClearValue(CommentProperty);
                    this.ClearValue(PriorityProperty);
                    // Also releases the record held by the parent wrapper, which unsubscribes that
                    // wrapper from it.
                    if (Parent != null) Parent.Entity = null;
                    isClearing = false;
                });
                if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(clear, DispatcherPriority.Background, new object[1]);
                else clear(null);
            }
            // Attaching or clearing counts as a clean state. Assigning false to IsDirty never
            // touches SavePending, which is static and shared by every ColumnEntry2, so it is left
            // as is because other wrappers may have raised it.
            IsDirty = false;
        }
        
        #endregion
        #region PropertyChanging, PropertyChanged

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        
        /// <summary>
        /// Reuses one static args instance with an empty property name for each PropertyChanging
        /// event.
        /// </summary>
        protected void RaisePropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Raises PropertyChanged on the calling thread, with this wrapper as sender and the given
        /// name.
        /// </summary>
        protected void RaisePropertyChanged(string pn)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(pn));
            }
        }

        /// <summary>
        /// Handles the attached record's PropertyChanged. While the record has IsDeferred set, as
        /// the dependency-property callbacks do around their write-back, the event is forwarded at
        /// once on the current thread without touching the dependency properties, so a binding edit
        /// is not copied back into the property it came from. Otherwise the changed value is first
        /// copied in on the UI thread. Either way the forwarded event keeps the record, not this
        /// wrapper, as sender.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            DataRecord7 source = sender as DataRecord7;
            if (((RecordBase)source).IsDeferred)
            {
                if (this.PropertyChanged != null)
                   this.PropertyChanged(sender, e);
            }
            else
                NotifyPropertyChangedOnUi(source, e);
        }

        /// <summary>
        /// Copies the one field named by e.PropertyName from the attached record into its
        /// dependency property, then forwards the event with item as sender. The work runs on this
        /// object's dispatcher, synchronously through Invoke when called from another thread.
        /// </summary>
        protected void NotifyPropertyChangedOnUi(DataRecord7 item, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var notify = new SendOrPostCallback(delegate(object o)
            {
                // Each case writes only when the cached value differs from the record's. A write
                // runs the property's changed callback, which sends the value back through the
                // setter, so skipping equal values avoids that round trip. Names not listed skip
                // the copy and go straight to forwarding.
                switch (e.PropertyName)
                {
                    case "Name": if ((string)GetValue(NameProperty) != entity.Name)
                        {
                            SetValue(NameProperty, entity.Name);
                            // A renamed record keeps its lookup key in step, so a later re-fetch
                            // by entityKey finds it under the new name.
                            entityKey = entity.Name;
                        }
                        break;
                    case "Code": if ((string)GetValue(CodeProperty) != entity.Code)
                        {
                            SetValue(CodeProperty, entity.Code);
                        }
                        break;
                    case "Path": if ((string)GetValue(PathProperty) != entity.Path)
                        {
                            SetValue(PathProperty, entity.Path);
                        }
                        break;
                    case "IsEnabled": if ((bool)GetValue(IsEnabledProperty) != entity.IsEnabled)
                        {
                            SetValue(IsEnabledProperty, entity.IsEnabled);
                        }
                        break;
                    case "IsReadOnly": if ((bool)GetValue(IsReadOnlyProperty) != entity.IsReadOnly)
                        {
                            SetValue(IsReadOnlyProperty, entity.IsReadOnly);
                        }
                        break;
                    case "Owner": if ((string)GetValue(OwnerProperty) != entity.Owner)
                        {
                            SetValue(OwnerProperty, entity.Owner);
                        }
                        break;
                    case "Label": if ((string)GetValue(LabelProperty) != entity.Label)
                        {
                            SetValue(LabelProperty, entity.Label);
                        }
                        break;
                    case "Filter": if ((string)GetValue(FilterProperty) != entity.Filter)
                        {
                            SetValue(FilterProperty, entity.Filter);
                        }
                        break;
                    // Compared as bool?, so null and false stay distinct: a record value of null
                    // against a cached false still triggers the copy.
                    case "IsLocked": if ((bool?)GetValue(IsLockedProperty) != entity.IsLocked)
                        {
                            SetValue(IsLockedProperty, entity.IsLocked);
                        }
                        break;
                    // Compared after ConvertKind, so the cached value keeps its UTC marking.
                    // DateTime equality ignores Kind, so only a different clock value triggers the
                    // write.
                    case "ExpiresOn": if ((DateTime?)GetValue(ExpiresOnProperty) != ConvertKind(entity.ExpiresOn, true))
                        {
                            SetValue(ExpiresOnProperty, ConvertKind(entity.ExpiresOn, true));
                        }
                        break;
                    case "Comment": if ((string)GetValue(CommentProperty) != entity.Comment)
                        {
                            SetValue(CommentProperty, entity.Comment);
                        }
                        break;
                    case "Priority": if ((int?)GetValue(PriorityProperty) != entity.Priority)
                        {
                            SetValue(PriorityProperty, entity.Priority);
                        }
                        break;
                    // Parent changes are only forwarded; the Parent property resolves its wrapper
                    // lazily by Path.
                    case "Parent":
                        break;
                }
                // Forwarded after the copy, so listeners that read the wrapper already see the new
                // value.
                if (this.PropertyChanged != null)
                   this.PropertyChanged(item, e);
            });
            if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(notify, DispatcherPriority.Background, new object[1]);
            else notify(null);
        }
        #endregion

        /// <summary>
        /// Same as CreateNew(false): a wrapper around a new, empty record.
        /// </summary>
        public static ColumnEntry2 CreateNew()
        {
            return CreateNew(false);
        }
        
        /// <summary>
        /// With Empty false, this creates a record of the type the current mode uses, wraps it, and
        /// sets IsExpanded and IsReady to false on the record, so the field getters read the
        /// dependency-property cache rather than the record. With Empty true, the wrapper gets no
        /// record. Both results start dirty, which also raises the shared SavePending flag.
        /// </summary>
        public static ColumnEntry2 CreateNew(bool Empty)
        {
            ColumnEntry2 obj = null;
            if (!Empty) {
                if (!FileSystemSyncView.IsInitialized)
                    obj = new ColumnEntry2(new FolderEntry3());
                else
                    obj = new ColumnEntry2(new FileEntry16());

                obj.IsExpanded = false;
                obj.IsReady = false;
            } else
                obj = new ColumnEntry2();
            
            if (obj != null)
            {
                obj.IsDirty = true;
            }
            return obj;
        }

        public void PrepareToLoad()
        {
            
        }

        public void ReleaseLoad()
        {
            
        }

		/// <summary>
		/// Each field getter below follows the same path. When IsReady holds, it re-fetches a
		/// released record by entityKey if needed and returns the record's value. When the record
		/// is not ready or cannot be found, it returns the cached dependency property. Off the UI
		/// thread the getter runs through Dispatcher.Invoke at Background priority and blocks until
		/// it returns.
		/// </summary>
		public string Name
		{
			get {
				var getter = new DispatcherOperationCallback(delegate(object o) {
                    // IsReady is read inside the callback, on the dispatcher thread, and goes
                    // through Entity, which may itself re-fetch the record.
                    if (IsReady)
					{
                        if (entity == null)
                        {
                            var ds = DataSource;
                            var source = ds == null ? null : ds.GetEntity(entityKey);
                            if (source != null) Entity = source;
                        }
					    if (entity != null)
						    return entity.Name;
					}
					return (string)GetValue(NameProperty);
				});
				if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (string)getter(null);
			}
			set 
			{
			}
		}
		
		/// <summary>
		/// Read through the same IsReady path as Name; Next uses this value as its lookup key.
		/// </summary>
		public string Code
		{
			get {
				var getter = new DispatcherOperationCallback(delegate(object o) {
                    if (IsReady)
					{
                        if (entity == null)
                        {
                            var ds = DataSource;
                            var source = ds == null ? null : ds.GetEntity(entityKey);
                            if (source != null) Entity = source;
                        }
					    if (entity != null)
						    return entity.Code;
					}
					return (string)GetValue(CodeProperty);
				});
				if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (string)getter(null);
			}
			set 
			{
			}
		}
		
		/// <summary>
		/// Read like Name; Parent uses this value as the key to find the parent wrapper.
		/// </summary>
		public string Path
		{
			get {
				var getter = new DispatcherOperationCallback(delegate(object o) {
                    if (IsReady)
					{
                        if (entity == null)
                        {
                            var ds = DataSource;
                            var source = ds == null ? null : ds.GetEntity(entityKey);
                            if (source != null) Entity = source;
                        }
					    if (entity != null)
						    return entity.Path;
					}
					return (string)GetValue(PathProperty);
				});
				if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (string)getter(null);
			}
			// Each field setter below writes to the attached record only when the value differs,
			// then marks the wrapper dirty; an equal value changes nothing. The write runs on the
			// dispatcher thread and blocks an off-thread caller until done. A record must be
			// attached, because the comparison reads from it.
			set 
			{
				var setter = new SendOrPostCallback(delegate(object o) {
                    if (entity.Path != value)
                    {
                        entity.Path = value;
                        IsDirty = true;
                        SavePending = true;
                    }
				});
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else setter(value);
			}
		}
		
		/// <summary>
		/// Record enabled flag, mirrored in IsEnabledProperty. Without a record or a cached value,
		/// the getter yields that property's default of false.
		/// </summary>
		public bool IsEnabled
		{
			get {
				var getter = new DispatcherOperationCallback(delegate(object o) {
                    if (IsReady)
					{
                        if (entity == null)
                        {
                            var ds = DataSource;
                            var source = ds == null ? null : ds.GetEntity(entityKey);
                            if (source != null) Entity = source;
                        }
					    if (entity != null)
						    return entity.IsEnabled;
					}
					return (bool)GetValue(IsEnabledProperty);
				});
				// Invoke returns object, so the boxed bool produced by the getter callback is
				// unboxed here.
				if (!this.Dispatcher.CheckAccess()) return (bool)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (bool)getter(null);
			}
			set 
			{
				var setter = new SendOrPostCallback(delegate(object o) {
                    if (entity.IsEnabled != value)
                    {
                        entity.IsEnabled = value;
                        IsDirty = true;
                        SavePending = true;
                    }
				});
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else setter(value);
			}
		}
		
		/// <summary>
		/// The record's read-only flag, mirrored in IsReadOnlyProperty. It is separate from CanEdit
		/// and IsReadOnly2, which return fixed values in this class.
		/// </summary>
		public bool IsReadOnly
		{
			get {
				var getter = new DispatcherOperationCallback(delegate(object o) {
                    if (IsReady)
					{
                        if (entity == null)
                        {
                            var ds = DataSource;
                            var source = ds == null ? null : ds.GetEntity(entityKey);
                            if (source != null) Entity = source;
                        }
					    if (entity != null)
						    return entity.IsReadOnly;
					}
					return (bool)GetValue(IsReadOnlyProperty);
				});
				if (!this.Dispatcher.CheckAccess()) return (bool)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (bool)getter(null);
			}
			set 
			{
				var setter = new SendOrPostCallback(delegate(object o) {
                    if (entity.IsReadOnly != value)
                    {
                        entity.IsReadOnly = value;
                        IsDirty = true;
                        SavePending = true;
                    }
				});
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else setter(value);
			}
		}
		
		public string Owner
		{
			get {
				var getter = new DispatcherOperationCallback(delegate(object o) {
                    if (IsReady)
					{
                        if (entity == null)
                        {
                            var ds = DataSource;
                            var source = ds == null ? null : ds.GetEntity(entityKey);
                            if (source != null) Entity = source;
                        }
					    if (entity != null)
						    return entity.Owner;
					}
					return (string)GetValue(OwnerProperty);
				});
				if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (string)getter(null);
			}
			set 
			{
				var setter = new SendOrPostCallback(delegate(object o) {
                    if (entity.Owner != value)
                    {
                        entity.Owner = value;
                        IsDirty = true;
                        SavePending = true;
                    }
				});
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else setter(value);
			}
		}

		/// <summary>
		/// Source of DisplayName and of each segment BuildPath joins.
		/// </summary>
		public string Label
		{
			get {
				var getter = new DispatcherOperationCallback(delegate(object o) {
                    if (IsReady)
					{
                        if (entity == null)
                        {
                            var ds = DataSource;
                            var source = ds == null ? null : ds.GetEntity(entityKey);
                            if (source != null) Entity = source;
                        }
					    if (entity != null)
						    return entity.Label;
					}
					return (string)GetValue(LabelProperty);
				});
				if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (string)getter(null);
			}
			set 
			{
				var setter = new SendOrPostCallback(delegate(object o) {
                    if (entity.Label != value)
                    {
                        entity.Label = value;
                        IsDirty = true;
                        SavePending = true;
                    }
				});
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else setter(value);
			}
		}

		/// <summary>
		/// Filter has its own read path, and unlike the other getters it tests the entity field
		/// directly, so it never re-fetches a released record. The first read while the record is
		/// ready and IsMarked is false raises IsDeferred on the record and reads its Filter. It
		/// then sets IsMarked to IsFilterActive and, for a non-null value, stores it in
		/// FilterProperty before lowering IsDeferred. Once IsMarked is true, reads go straight to
		/// the record; without a ready record they come from the cache.
		/// </summary>
		public string Filter
		{
			get {
				var getter = new DispatcherOperationCallback(delegate(object o) {
                    if (IsReady && !IsMarked && entity != null)
					{
                        ((RecordBase)entity).IsDeferred = true;
						if (entity.Filter != null)
						{
						    string ret = entity.Filter;
						    // While the filter is inactive, IsMarked stays false, so each later
						    // read takes this first-read path again. While it is active, this is
						    // the only pass.
						    IsMarked = IsFilterActive;
						    // Caching the value may run the Filter callback, which calls the
						    // Filter setter. The value equals the record's, so nothing is written
						    // back.
						    SetValue(FilterProperty, ret);
						    ((RecordBase)entity).IsDeferred = false;
                            return ret;
						}
						else
						{
							((RecordBase)entity).IsDeferred = false;
							IsMarked = IsFilterActive;
							return null;
						}
					}
					else if (IsReady && entity != null) 
					    return entity.Filter;
					else
						return (string)GetValue(FilterProperty);
				});
				if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (string)getter(null);
			}
			// Besides the usual compare-and-write, each assignment sets IsMarked, even with an
			// unchanged value, so later reads skip the Filter getter's first-read path.
			set 
			{
				var setter = new SendOrPostCallback(delegate(object o) {
                    if (entity.Filter != value)
                    {
                        entity.Filter = value;
                        IsDirty = true;
                        SavePending = true;
                    }
				    IsMarked = true;
				});
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else setter(value);
			}
		}

        public bool IsMarked { get { return isMarked; } set { isMarked = value; } }
        
        /// <summary>
        /// Reads and writes the record's own IsFilterActive through the current mode's type. It is
        /// false without a record, and writes are dropped when there is none. It gates Filter's
        /// copying in AttachEntity, the Filter getter's marking and the Filter callback.
        /// </summary>
        public bool IsFilterActive
        {
            get { if (FileSystemSyncView.IsInitialized) return entity != null ? (entity as FileEntry16).IsFilterActive : false; else return entity != null ? (entity as FolderEntry3).IsFilterActive : false; }
            set { if (entity != null) { if (FileSystemSyncView.IsInitialized) (entity as FileEntry16).IsFilterActive = value; else (entity as FolderEntry3).IsFilterActive = value; } }
        }
		   
		/// <summary>
		/// Three-state value. Null stays distinct from false in both directions, because bool?
		/// comparison treats them as different.
		/// </summary>
		public bool? IsLocked
		{
			get {
				var getter = new DispatcherOperationCallback(delegate(object o) {
                    if (IsReady)
					{
                        if (entity == null)
                        {
                            var ds = DataSource;
                            var source = ds == null ? null : ds.GetEntity(entityKey);
                            if (source != null) Entity = source;
                        }
					    if (entity != null)
						    return entity.IsLocked;
					}
					return (bool?)GetValue(IsLockedProperty);
				});
				if (!this.Dispatcher.CheckAccess()) return (bool?)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (bool?)getter(null);
			}
			set 
			{
				var setter = new SendOrPostCallback(delegate(object o) {
                    if (entity.IsLocked != value)
                    {
                        entity.IsLocked = value;
                        IsDirty = true;
                        SavePending = true;
                    }
				});
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else setter(value);
			}
		}
		
        /// <summary>
        /// Values leave the record marked as UTC through ConvertKind and enter it marked as
        /// Unspecified.
        /// </summary>
        public DateTime? ExpiresOn
		{
			get {
                var getter = new DispatcherOperationCallback(delegate(object o) {
                    if (IsReady)
					{
                        if (entity == null)
                        {
                            var ds = DataSource;
                            var source = ds == null ? null : ds.GetEntity(entityKey);
                            if (source != null) Entity = source;
                        }
					    if (entity != null)
						    return ConvertKind(entity.ExpiresOn, true);
					}
					return (DateTime?)GetValue(ExpiresOnProperty);
				});
				if (!this.Dispatcher.CheckAccess()) return (DateTime?)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (DateTime?)getter(null);
			}
			set 
			{
				var setter = new SendOrPostCallback(delegate(object o) {
                    // The comparison runs before conversion. DateTime equality compares ticks and
                    // ignores Kind, so a value that differs only in Kind counts as unchanged and
                    // is not written. For example, 10:00 Utc against a stored 10:00 Unspecified
                    // leaves the record alone.
                    if (entity.ExpiresOn != value)
                    {
                        entity.ExpiresOn = ConvertKind(value, false);
                        IsDirty = true;
                        SavePending = true;
                    }
				});
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else setter(value);
			}
		}

		public string Comment
		{
			get {
				var getter = new DispatcherOperationCallback(delegate(object o) {
                    if (IsReady)
					{
                        if (entity == null)
                        {
                            var ds = DataSource;
                            var source = ds == null ? null : ds.GetEntity(entityKey);
                            if (source != null) Entity = source;
                        }
					    if (entity != null)
						    return entity.Comment;
					}
					return (string)GetValue(CommentProperty);
				});
				if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (string)getter(null);
			}
			set 
			{
				var setter = new SendOrPostCallback(delegate(object o) {
                    if (entity.Comment != value)
                    {
                        entity.Comment = value;
                        IsDirty = true;
                        SavePending = true;
                    }
				});
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else setter(value);
			}
		}
		
		/// <summary>
		/// Nullable int compared with lifted !=, so null against a stored number counts as a change
		/// and is written, while null against null does not.
		/// </summary>
		public int? Priority
		{
			get {
				var getter = new DispatcherOperationCallback(delegate(object o) {
                    if (IsReady)
					{
                        if (entity == null)
                        {
                            var ds = DataSource;
                            var source = ds == null ? null : ds.GetEntity(entityKey);
                            if (source != null) Entity = source;
                        }
					    if (entity != null)
						    return entity.Priority;
					}
					return (int?)GetValue(PriorityProperty);
				});
				if (!this.Dispatcher.CheckAccess()) return (int?)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (int?)getter(null);
			}
			set 
			{
				var setter = new SendOrPostCallback(delegate(object o) {
                    if (entity.Priority != value)
                    {
                        entity.Priority = value;
                        IsDirty = true;
                        SavePending = true;
                    }
				});
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else setter(value);
			}
		}

		/// <summary>
		/// Relabels the Kind without converting the time, because SpecifyKind keeps the ticks. A
		/// 14:30 Unspecified value read from the record becomes 14:30 Utc, and a 14:30 Local value
		/// written back becomes 14:30 Unspecified with no offset applied. fromField true means the
		/// value comes from the record.
		/// </summary>
		private DateTime ConvertKind(DateTime dt, bool fromField)
		{
			if (fromField) { 
			    if (dt.Kind == DateTimeKind.Utc) return dt;
 			    return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
		    }
			else { 
			    if (dt.Kind == DateTimeKind.Unspecified) return dt;
			    return DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
		    }
		}
		
		/// <summary>
		/// Nullable form: null passes through unchanged, and any other value goes to the overload
		/// above.
		/// </summary>
		private DateTime? ConvertKind(DateTime? dt, bool fromField)
		{
			if (!dt.HasValue) return dt;
			return ConvertKind(dt.Value, fromField);
		}

		/// <summary>
		/// Returns the cached parent wrapper while its record has not been flagged NeedsRefresh.
		/// Otherwise it looks the parent up again in FileSystemSyncView.SecurityDomainSource, using
		/// this entry's Path as the key, and caches the result, which may be null. A null Path
		/// gives null and leaves the cache as it was.
		/// </summary>
		public ColumnEntry2 Parent {
			get {	
				if (parent != null && !((RecordBase)parent.Entity).NeedsRefresh) return parent;
				if (Path == null) return null;
                parent = FileSystemSyncView.SecurityDomainSource.FindItemByKey(Path);
				return parent;
			}
			// Links the records first, casting both to the current mode's type, then caches the
			// wrapper. The getter then returns it without a lookup until its record needs
			// refreshing.
			set	{
				if (!FileSystemSyncView.IsInitialized) (Entity as FolderEntry3).Parent = value.Entity as FolderEntry3;
				else (Entity as FileEntry16).Parent = value.Entity as FileEntry16;
				parent = value;
			}
		}

		/// <summary>
		/// Same caching rule as Parent, keyed by Code and resolved in
		/// FileSystemSyncView.SecurityStorageSource.
		/// </summary>
		public SecurityStorageViewModel Next {
			get {
				if (next != null && !((RecordBase)next.Entity).NeedsRefresh) return next;
				if (Code == null) return null;
                next = FileSystemSyncView.SecurityStorageSource.FindItemByKey(Code);
				return next;
			}
			// The record's Next takes a ShellEdge in FolderEntry3 mode and a RecordEntry in
			// FileEntry16 mode. A value whose record is of another type reaches the record as null
			// through the as cast.
			set	{
				if (!FileSystemSyncView.IsInitialized) (Entity as FolderEntry3).Next = value.Entity as ShellEdge;
				else (Entity as FileEntry16).Next = value.Entity as RecordEntry;
				next = value;
			}
		}

        /// <summary>
        /// Walks the Parent chain upward, prepending each ancestor's trimmed label and the
        /// separator. For ancestors labelled root and docs above an entry labelled reports,
        /// BuildPath("/") returns "root/docs/reports". Each Parent read can trigger a lookup, and
        /// the loop stops at the first entry without a parent.
        /// </summary>
        public string BuildPath(string Separator)
        {
            string retVal = FormatLabel(false);
            var item = Parent;
            while (item != null) {
                retVal = item.FormatLabel(false) + Separator + retVal;
                item = item.Parent;
            }
            return retVal;
        }

        /// <summary>
        /// Returns Parent and Next first, followed by ExtraChildren merged with Union, which drops
        /// duplicates under the items' default equality; Parent or Next may be null. ExtraChildren
        /// builds a new array on each read, so this getter reads it up to three times, and each
        /// read goes through the lazy AccountDomainItems and RoleDomains getters.
        /// </summary>
        public IDocumentEntity[] Children {
            get {
                if (ExtraChildren == null || ExtraChildren.Length == 0)
                    return new IDocumentEntity[] { Parent, Next };
                return new IDocumentEntity[] { Parent, Next }.Union(ExtraChildren).ToArray();
            }
        }

        /// <summary>
        /// Drops the cached container for each kind listed in Filter, or for all seven when Filter
        /// is null, and tells the record to reload that collection, so the next property read
        /// rebuilds it. The method writes no data itself; it only resets state. For example,
        /// Save(new[] { RecordKind.Value6 }) resets only AccessSecurityDomains.
        /// </summary>
        public void Save(RecordKind[] Filter = null)
        {
            if (Filter == null || Filter.Contains(RecordKind.Value2))
            {
                accountDomains = null;
                // In FolderEntry3 mode, some collections are reset by clearing an Is...Loaded flag
                // and others by setting a Refresh... flag; FileEntry16 mode uses a Refresh... flag
                // for each. Both casts need a record of the current mode's type.
                if (!FileSystemSyncView.IsInitialized) (Entity as FolderEntry3).IsAccountDomainsLoaded = false;
                else (Entity as FileEntry16).RefreshAccountDomains = true;
            }
            if (Filter == null || Filter.Contains(RecordKind.Value62))
            {
                accountDomainItems = null;
                if (!FileSystemSyncView.IsInitialized) (Entity as FolderEntry3).RefreshAccountDomainItems = true;
                else (Entity as FileEntry16).RefreshAccountDomainItems = true;
            }
            if (Filter == null || Filter.Contains(RecordKind.Value84))
            {
                extAccountDomains = null;
                if (!FileSystemSyncView.IsInitialized) (Entity as FolderEntry3).IsExtAccountDomainsLoaded = false;
                else (Entity as FileEntry16).RefreshExtAccountDomains = true;
            }
            if (Filter == null || Filter.Contains(RecordKind.Value6))
            {
                accessSecurityDomains = null;
                if (!FileSystemSyncView.IsInitialized) (Entity as FolderEntry3).IsAccessSecurityDomainsLoaded = false;
                else (Entity as FileEntry16).RefreshAccessSecurityDomains = true;
            }
            if (Filter == null || Filter.Contains(RecordKind.Value64))
            {
                roleDomains = null;
                if (!FileSystemSyncView.IsInitialized) (Entity as FolderEntry3).RefreshRoleDomains = true;
                else (Entity as FileEntry16).RefreshRoleDomains = true;
            }
            if (Filter == null || Filter.Contains(RecordKind.Value85))
            {
                extSecurityDomains = null;
                if (!FileSystemSyncView.IsInitialized) (Entity as FolderEntry3).IsExtSecurityDomainsLoaded = false;
                else (Entity as FileEntry16).RefreshExtSecurityDomains = true;
            }
            if (Filter == null || Filter.Contains(RecordKind.Value57))
            {
                securityDomains = null;
                if (!FileSystemSyncView.IsInitialized) (Entity as FolderEntry3).IsSecurityDomainsLoaded = false;
                else (Entity as FileEntry16).RefreshSecurityDomains = true;
            }
        }

        /// <summary>
        /// Clear all children collections
        /// </summary>
        public void Discard()
        {
            // Unlike Save, this also empties the record's own collections. FolderEntry3 lists are
            // cleared in place with their loaded flags reset, while FileEntry16 collections are
            // replaced by null.
            accountDomains = null;
            if (!FileSystemSyncView.IsInitialized)
            {
                (Entity as FolderEntry3).IsAccountDomainsLoaded = false;
                (Entity as FolderEntry3).AccountDomains.Clear();
            }
            else (Entity as FileEntry16).AccountDomains = null;

            // In FolderEntry3 mode this collection, like RoleDomains below, is only flagged for
            // refresh, not cleared.
            accountDomainItems = null;
            if (!FileSystemSyncView.IsInitialized)
            {
                (Entity as FolderEntry3).RefreshAccountDomainItems = true;
            }
            else (Entity as FileEntry16).AccountDomainItems = null;

            extAccountDomains = null;
            if (!FileSystemSyncView.IsInitialized)
            {
                (Entity as FolderEntry3).IsExtAccountDomainsLoaded = false;
                (Entity as FolderEntry3).ExtAccountDomains.Clear();
            }
            else (Entity as FileEntry16).ExtAccountDomains = null;

            accessSecurityDomains = null;
            if (!FileSystemSyncView.IsInitialized)
            {
                (Entity as FolderEntry3).IsAccessSecurityDomainsLoaded = false;
                (Entity as FolderEntry3).AccessSecurityDomains.Clear();
            }
            else (Entity as FileEntry16).AccessSecurityDomains = null;

            roleDomains = null;
            if (!FileSystemSyncView.IsInitialized)
            {
                (Entity as FolderEntry3).RefreshRoleDomains = true;
            }
            else (Entity as FileEntry16).RoleDomains = null;

            extSecurityDomains = null;
            if (!FileSystemSyncView.IsInitialized)
            {
                (Entity as FolderEntry3).IsExtSecurityDomainsLoaded = false;
                (Entity as FolderEntry3).ExtSecurityDomains.Clear();
            }
            else (Entity as FileEntry16).ExtSecurityDomains = null;

            securityDomains = null;
            if (!FileSystemSyncView.IsInitialized)
            {
                (Entity as FolderEntry3).IsSecurityDomainsLoaded = false;
                (Entity as FolderEntry3).SecurityDomains.Clear();
            }
            else (Entity as FileEntry16).SecurityDomains = null;
        }

        /// <summary>
        /// Built on first read through LoadAccountDomains. The setter acts only on null, which
        /// drops the container so the next read rebuilds it; any other value is ignored.
        /// </summary>
        public ViewHost AccountDomains { 
            get { if (accountDomains == null)
                    LoadAccountDomains(); 
                return accountDomains;
            }
            set
            {
                if (value == null)
                    accountDomains = null;
            }
        }

        /// <summary>
        /// Takes the window from the selected page when there is one, and otherwise uses 20 and 50.
        /// The overload below turns those numbers into PageWindow and CurrentPageIndex. Refresh is
        /// false, so an existing container is kept.
        /// </summary>
        public void LoadAccountDomains()
        {
            if (page != null && page.Selection != null)
                LoadAccountDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false);
            else
                LoadAccountDomains(20, 50, false);
        }

        /// <summary>
        /// Builds the container once and reconfigures it only on later calls with Refresh set.
        /// AllowedItemsNum sets both PageWindow and PrefetchDistance, and SuggestChildrenNum sets
        /// CurrentPageIndex; each is assigned only when it differs. With no page, PageWindow and
        /// PrefetchDistance become 20 and CurrentPageIndex becomes 50.
        /// </summary>
        public void LoadAccountDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh)
        {
            // Refresh false with a built container returns at once and leaves its window as it
            // was.
            if (!Refresh && accountDomains != null) return;
            // With Refresh set, an existing container is reused and reconfigured rather than
            // replaced. Select and its siblings null the field first when they want a fresh one.
            if (accountDomains == null) accountDomains = new ViewHost();
            if (accountDomains.PageWindow != AllowedItemsNum)
            {
                accountDomains.PageWindow = AllowedItemsNum;
                accountDomains.PrefetchDistance = AllowedItemsNum;
            }
            if (accountDomains.CurrentPageIndex != SuggestChildrenNum) accountDomains.CurrentPageIndex = SuggestChildrenNum;
            
            // The record's collection is bound under a different name per mode: CurrentRecords for
            // FolderEntry3 and CurrentEntities for FileEntry16. With Refresh set, the record is
            // first told to reload that collection.
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh) (Entity as FolderEntry3).IsAccountDomainsLoaded = false;
                accountDomains.CurrentRecords = (Entity as FolderEntry3).AccountDomains;
            }
            else
            {
                if (Refresh) (Entity as FileEntry16).RefreshAccountDomains = true;
                accountDomains.CurrentEntities = (Entity as FileEntry16).AccountDomains;
            }
            // Reload runs last, after the window and the source are set.
            accountDomains.Reload();            
        }

        /// <summary>
        /// Asynchronous form of LoadAccountDomains() with the same window choice: the page
        /// selection's values, or 20 and 50.
        /// </summary>
        public IAsyncResult BeginLoadAccountDomains(System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (page != null && page.Selection != null)
                return BeginLoadAccountDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            else
                return BeginLoadAccountDomains(20, 50, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
        }

        /// <summary>
        /// When the container exists and Refresh is false, the callback runs at once on the calling
        /// thread with a CompletedAsyncResult carrying ProcessorAsyncState, and the method returns
        /// null rather than an IAsyncResult. Otherwise a worker is queued and the returned result
        /// tracks it. EndLoadAccountDomains then reloads the container on the caller's dispatcher
        /// and calls the callback.
        /// </summary>
        public IAsyncResult BeginLoadAccountDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh, System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (!Refresh && accountDomains != null)
            {
                if (OriginalCompletionCallback != null)
                {
                    var done = new CompletedAsyncResult();
                    done.AsyncState = ProcessorAsyncState;
                    OriginalCompletionCallback(done);
                }
                return null;
            }
            // Stored in the field shared by the End methods, which marshal onto it.
            callDispatcher = CallContextDispatcher;
            // Captured by both the worker and the completion callback. It is set when the worker
            // ends the load itself, so the callback does not end it a second time.
            bool accountDomainsSkipped = false;
            var AsyncOperationWorker = new Action(() =>
            {
                // The flag is cleared before the lock is taken. If EndLoadAccountDomains sets it
                // again before the worker gets the lock, the worker completes at once without
                // rebuilding.
                accountDomainsCompleted = false;
                // Locks on the instance, so the workers of all seven kinds on one wrapper run one
                // at a time.
                lock (this)
                {
                    if (accountDomainsCompleted)
                    {
                        var completed = new CompletedAsyncResult();
                        completed.AsyncState = ProcessorAsyncState;
                        accountDomainsSkipped = true;
                        // Ends the load from the worker thread; EndLoadAccountDomains then moves
                        // to the stored dispatcher.
                        EndLoadAccountDomains(completed, OriginalCompletionCallback);
                        return;
                    }
                    // The new container is created on the caller's dispatcher thread, and the
                    // worker blocks until that thread runs it, so that thread must keep processing
                    // its queue for the load to continue. The window settings and the record's
                    // collection are then applied from the worker thread.
                    CallContextDispatcher.Invoke(new Action(() =>
                    {
                        accountDomains = new ViewHost();
                    }), null);
                    if (accountDomains.PageWindow != AllowedItemsNum)
                    {
                        accountDomains.PageWindow = AllowedItemsNum;
                        accountDomains.PrefetchDistance = AllowedItemsNum;
                    }
                    if (accountDomains.CurrentPageIndex != SuggestChildrenNum) accountDomains.CurrentPageIndex = SuggestChildrenNum;
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        if (Refresh) (Entity as FolderEntry3).IsAccountDomainsLoaded = false;
                        accountDomains.CurrentRecords = (Entity as FolderEntry3).AccountDomains;
                    }
                    else
                    {
                        if (Refresh) (Entity as FileEntry16).RefreshAccountDomains = true;
                        accountDomains.CurrentEntities = (Entity as FileEntry16).AccountDomains;
                    }
                }
            });
            // Runs the worker on a thread-pool thread through the delegate's BeginInvoke. The
            // AsyncCallback fires when the worker returns and calls EndLoadAccountDomains unless
            // the worker already did.
            return AsyncOperationWorker.BeginInvoke(new AsyncCallback(ar => { if (!accountDomainsSkipped) EndLoadAccountDomains(ar, OriginalCompletionCallback); }), ProcessorAsyncState);
        }

        /// <summary>
        /// Marks the load complete, then reruns itself on the stored dispatcher when called from
        /// another thread. As a result, Reload and the caller's callback, which may be null, run on
        /// that dispatcher.
        /// </summary>
        public void EndLoadAccountDomains(IAsyncResult ar, System.AsyncCallback OriginalCompletionCallback)
        {
            accountDomainsCompleted = true;
            if (!callDispatcher.CheckAccess())
            {
                callDispatcher.Invoke(new AsyncInvoker(EndLoadAccountDomains), new object[] { ar, OriginalCompletionCallback });
                return;
            }
            // Reload runs here rather than in the worker, so it runs on the dispatcher the Begin
            // call supplied.
            accountDomains.Reload();
            if (OriginalCompletionCallback != null) OriginalCompletionCallback(ar);
        }

        /// <summary>
        /// Built lazily like AccountDomains, as a FileSystemListView. ExtraChildren reads its
        /// documents, so reading Children loads it.
        /// </summary>
        public FileSystemListView AccountDomainItems { 
            get { if (accountDomainItems == null) 
                    LoadAccountDomainItems(); 
                return accountDomainItems; 
            }
            set
            {
                if (value == null)
                    accountDomainItems = null;
            }
        }

        /// <summary>
        /// Same window choice as LoadAccountDomains(): the page selection's values, or 20 and 50.
        /// </summary>
        public void LoadAccountDomainItems()
        {
            if (page != null && page.Selection != null)
                LoadAccountDomainItems(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false);
            else
                LoadAccountDomainItems(20, 50, false);
        }

        /// <summary>
        /// Same steps as LoadAccountDomains(int, int, bool). In both modes, a refresh is requested
        /// through the record's RefreshAccountDomainItems flag.
        /// </summary>
        public void LoadAccountDomainItems(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh)
        {
            if (!Refresh && accountDomainItems != null) return;
            if (accountDomainItems == null) accountDomainItems = new FileSystemListView();
            if (accountDomainItems.PageWindow != AllowedItemsNum)
            {
                accountDomainItems.PageWindow = AllowedItemsNum;
                accountDomainItems.PrefetchDistance = AllowedItemsNum;
            }
            if (accountDomainItems.CurrentPageIndex != SuggestChildrenNum) accountDomainItems.CurrentPageIndex = SuggestChildrenNum;
            
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh) (Entity as FolderEntry3).RefreshAccountDomainItems = true;
                accountDomainItems.CurrentRecords = (Entity as FolderEntry3).AccountDomainItems;
            }
            else
            {
                if (Refresh) (Entity as FileEntry16).RefreshAccountDomainItems = true;
                accountDomainItems.CurrentEntities = (Entity as FileEntry16).AccountDomainItems;
            }
            accountDomainItems.Reload();            
        }

        /// <summary>
        /// Asynchronous form of LoadAccountDomainItems() with the same window choice.
        /// </summary>
        public IAsyncResult BeginLoadAccountDomainItems(System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (page != null && page.Selection != null)
                return BeginLoadAccountDomainItems(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            else
                return BeginLoadAccountDomainItems(20, 50, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
        }

        /// <summary>
        /// Follows BeginLoadAccountDomains step for step, with its own skipped and completed flags
        /// but the shared callDispatcher and instance lock.
        /// </summary>
        public IAsyncResult BeginLoadAccountDomainItems(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh, System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (!Refresh && accountDomainItems != null)
            {
                if (OriginalCompletionCallback != null)
                {
                    var done = new CompletedAsyncResult();
                    done.AsyncState = ProcessorAsyncState;
                    OriginalCompletionCallback(done);
                }
                return null;
            }
            callDispatcher = CallContextDispatcher;
            bool accountDomainItemsSkipped = false;
            var AsyncOperationWorker = new Action(() =>
            {
                accountDomainItemsCompleted = false;
                lock (this)
                {
                    if (accountDomainItemsCompleted)
                    {
                        var completed = new CompletedAsyncResult();
                        completed.AsyncState = ProcessorAsyncState;
                        accountDomainItemsSkipped = true;
                        EndLoadAccountDomainItems(completed, OriginalCompletionCallback);
                        return;
                    }
                    // Created on the caller's dispatcher, as in BeginLoadAccountDomains, which
                    // blocks the worker until that thread runs it.
                    CallContextDispatcher.Invoke(new Action(() =>
                    {
                        accountDomainItems = new FileSystemListView();
                    }), null);
                    if (accountDomainItems.PageWindow != AllowedItemsNum)
                    {
                        accountDomainItems.PageWindow = AllowedItemsNum;
                        accountDomainItems.PrefetchDistance = AllowedItemsNum;
                    }
                    if (accountDomainItems.CurrentPageIndex != SuggestChildrenNum) accountDomainItems.CurrentPageIndex = SuggestChildrenNum;
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        if (Refresh) (Entity as FolderEntry3).RefreshAccountDomainItems = true;
                        accountDomainItems.CurrentRecords = (Entity as FolderEntry3).AccountDomainItems;
                    }
                    else
                    {
                        if (Refresh) (Entity as FileEntry16).RefreshAccountDomainItems = true;
                        accountDomainItems.CurrentEntities = (Entity as FileEntry16).AccountDomainItems;
                    }
                }
            });
            return AsyncOperationWorker.BeginInvoke(new AsyncCallback(ar => { if (!accountDomainItemsSkipped) EndLoadAccountDomainItems(ar, OriginalCompletionCallback); }), ProcessorAsyncState);
        }

        /// <summary>
        /// Moves to the stored dispatcher before reloading and calling back, like
        /// EndLoadAccountDomains.
        /// </summary>
        public void EndLoadAccountDomainItems(IAsyncResult ar, System.AsyncCallback OriginalCompletionCallback)
        {
            accountDomainItemsCompleted = true;
            if (!callDispatcher.CheckAccess())
            {
                callDispatcher.Invoke(new AsyncInvoker(EndLoadAccountDomainItems), new object[] { ar, OriginalCompletionCallback });
                return;
            }
            accountDomainItems.Reload();
            if (OriginalCompletionCallback != null) OriginalCompletionCallback(ar);
        }

        /// <summary>
        /// Lazily built ViewHost over the record's ExtAccountDomains. It appears in Siblings and is
        /// selected by the title Ext_AccessAccountDomains.
        /// </summary>
        public ViewHost ExtAccountDomains { 
            get { if (extAccountDomains == null) 
                    LoadExtAccountDomains(); 
                return extAccountDomains;
            }
            set
            {
                if (value == null)
                    extAccountDomains = null;
            }
        }

        public void LoadExtAccountDomains()
        {
            if (page != null && page.Selection != null)
                LoadExtAccountDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false);
            else
                LoadExtAccountDomains(20, 50, false);
        }

        /// <summary>
        /// Same steps as LoadAccountDomains. In FolderEntry3 mode a refresh clears
        /// IsExtAccountDomainsLoaded; FileEntry16 mode sets RefreshExtAccountDomains.
        /// </summary>
        public void LoadExtAccountDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh)
        {
            if (!Refresh && extAccountDomains != null) return;
            if (extAccountDomains == null) extAccountDomains = new ViewHost();
            if (extAccountDomains.PageWindow != AllowedItemsNum)
            {
                extAccountDomains.PageWindow = AllowedItemsNum;
                extAccountDomains.PrefetchDistance = AllowedItemsNum;
            }
            if (extAccountDomains.CurrentPageIndex != SuggestChildrenNum) extAccountDomains.CurrentPageIndex = SuggestChildrenNum;
            
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh) (Entity as FolderEntry3).IsExtAccountDomainsLoaded = false;
                extAccountDomains.CurrentRecords = (Entity as FolderEntry3).ExtAccountDomains;
            }
            else
            {
                if (Refresh) (Entity as FileEntry16).RefreshExtAccountDomains = true;
                extAccountDomains.CurrentEntities = (Entity as FileEntry16).ExtAccountDomains;
            }
            extAccountDomains.Reload();            
        }

        /// <summary>
        /// Asynchronous form of LoadExtAccountDomains() with the same window choice.
        /// </summary>
        public IAsyncResult BeginLoadExtAccountDomains(System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (page != null && page.Selection != null)
                return BeginLoadExtAccountDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            else
                return BeginLoadExtAccountDomains(20, 50, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
        }

        /// <summary>
        /// Same flow as BeginLoadAccountDomains: an immediate callback and a null return when the
        /// container is already built, otherwise a pooled worker under the instance lock.
        /// </summary>
        public IAsyncResult BeginLoadExtAccountDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh, System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (!Refresh && extAccountDomains != null)
            {
                if (OriginalCompletionCallback != null)
                {
                    var done = new CompletedAsyncResult();
                    done.AsyncState = ProcessorAsyncState;
                    OriginalCompletionCallback(done);
                }
                return null;
            }
            callDispatcher = CallContextDispatcher;
            bool extAccountDomainsSkipped = false;
            var AsyncOperationWorker = new Action(() =>
            {
                extAccountDomainsCompleted = false;
                lock (this)
                {
                    if (extAccountDomainsCompleted)
                    {
                        var completed = new CompletedAsyncResult();
                        completed.AsyncState = ProcessorAsyncState;
                        extAccountDomainsSkipped = true;
                        EndLoadExtAccountDomains(completed, OriginalCompletionCallback);
                        return;
                    }
                    CallContextDispatcher.Invoke(new Action(() =>
                    {
                        extAccountDomains = new ViewHost();
                    }), null);
                    if (extAccountDomains.PageWindow != AllowedItemsNum)
                    {
                        extAccountDomains.PageWindow = AllowedItemsNum;
                        extAccountDomains.PrefetchDistance = AllowedItemsNum;
                    }
                    if (extAccountDomains.CurrentPageIndex != SuggestChildrenNum) extAccountDomains.CurrentPageIndex = SuggestChildrenNum;
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        if (Refresh) (Entity as FolderEntry3).IsExtAccountDomainsLoaded = false;
                        extAccountDomains.CurrentRecords = (Entity as FolderEntry3).ExtAccountDomains;
                    }
                    else
                    {
                        if (Refresh) (Entity as FileEntry16).RefreshExtAccountDomains = true;
                        extAccountDomains.CurrentEntities = (Entity as FileEntry16).ExtAccountDomains;
                    }
                }
            });
            return AsyncOperationWorker.BeginInvoke(new AsyncCallback(ar => { if (!extAccountDomainsSkipped) EndLoadExtAccountDomains(ar, OriginalCompletionCallback); }), ProcessorAsyncState);
        }

        /// <summary>
        /// Sets the completed flag, moves to the stored dispatcher if needed, reloads
        /// ExtAccountDomains and then calls back.
        /// </summary>
        public void EndLoadExtAccountDomains(IAsyncResult ar, System.AsyncCallback OriginalCompletionCallback)
        {
            extAccountDomainsCompleted = true;
            if (!callDispatcher.CheckAccess())
            {
                callDispatcher.Invoke(new AsyncInvoker(EndLoadExtAccountDomains), new object[] { ar, OriginalCompletionCallback });
                return;
            }
            extAccountDomains.Reload();
            if (OriginalCompletionCallback != null) OriginalCompletionCallback(ar);
        }

        /// <summary>
        /// PagedDataSource2 over the record's AccessSecurityDomains, built on first read and listed
        /// in Siblings and Filters.
        /// </summary>
        public PagedDataSource2 AccessSecurityDomains { 
            get { if (accessSecurityDomains == null) 
                    LoadAccessSecurityDomains(); 
                return accessSecurityDomains;
            }
            set
            {
                if (value == null)
                    accessSecurityDomains = null;
            }
        }

        /// <summary>
        /// Same window choice as the other parameterless loaders.
        /// </summary>
        public void LoadAccessSecurityDomains()
        {
            if (page != null && page.Selection != null)
                LoadAccessSecurityDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false);
            else
                LoadAccessSecurityDomains(20, 50, false);
        }

        /// <summary>
        /// Same steps as LoadAccountDomains. In FolderEntry3 mode a refresh clears
        /// IsAccessSecurityDomainsLoaded; FileEntry16 mode sets RefreshAccessSecurityDomains.
        /// </summary>
        public void LoadAccessSecurityDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh)
        {
            if (!Refresh && accessSecurityDomains != null) return;
            if (accessSecurityDomains == null) accessSecurityDomains = new PagedDataSource2();
            if (accessSecurityDomains.PageWindow != AllowedItemsNum)
            {
                accessSecurityDomains.PageWindow = AllowedItemsNum;
                accessSecurityDomains.PrefetchDistance = AllowedItemsNum;
            }
            if (accessSecurityDomains.CurrentPageIndex != SuggestChildrenNum) accessSecurityDomains.CurrentPageIndex = SuggestChildrenNum;
            
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh) (Entity as FolderEntry3).IsAccessSecurityDomainsLoaded = false;
                accessSecurityDomains.CurrentRecords = (Entity as FolderEntry3).AccessSecurityDomains;
            }
            else
            {
                if (Refresh) (Entity as FileEntry16).RefreshAccessSecurityDomains = true;
                accessSecurityDomains.CurrentEntities = (Entity as FileEntry16).AccessSecurityDomains;
            }
            accessSecurityDomains.Reload();            
        }

        /// <summary>
        /// Asynchronous form of LoadAccessSecurityDomains() with the same window choice.
        /// </summary>
        public IAsyncResult BeginLoadAccessSecurityDomains(System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (page != null && page.Selection != null)
                return BeginLoadAccessSecurityDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            else
                return BeginLoadAccessSecurityDomains(20, 50, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
        }

        /// <summary>
        /// Same flow as BeginLoadAccountDomains, with a new PagedDataSource2 created on the
        /// caller's dispatcher.
        /// </summary>
        public IAsyncResult BeginLoadAccessSecurityDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh, System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (!Refresh && accessSecurityDomains != null)
            {
                if (OriginalCompletionCallback != null)
                {
                    var done = new CompletedAsyncResult();
                    done.AsyncState = ProcessorAsyncState;
                    OriginalCompletionCallback(done);
                }
                return null;
            }
            callDispatcher = CallContextDispatcher;
            bool accessSecurityDomainsSkipped = false;
            var AsyncOperationWorker = new Action(() =>
            {
                accessSecurityDomainsCompleted = false;
                lock (this)
                {
                    if (accessSecurityDomainsCompleted)
                    {
                        var completed = new CompletedAsyncResult();
                        completed.AsyncState = ProcessorAsyncState;
                        accessSecurityDomainsSkipped = true;
                        EndLoadAccessSecurityDomains(completed, OriginalCompletionCallback);
                        return;
                    }
                    CallContextDispatcher.Invoke(new Action(() =>
                    {
                        accessSecurityDomains = new PagedDataSource2();
                    }), null);
                    if (accessSecurityDomains.PageWindow != AllowedItemsNum)
                    {
                        accessSecurityDomains.PageWindow = AllowedItemsNum;
                        accessSecurityDomains.PrefetchDistance = AllowedItemsNum;
                    }
                    if (accessSecurityDomains.CurrentPageIndex != SuggestChildrenNum) accessSecurityDomains.CurrentPageIndex = SuggestChildrenNum;
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        if (Refresh) (Entity as FolderEntry3).IsAccessSecurityDomainsLoaded = false;
                        accessSecurityDomains.CurrentRecords = (Entity as FolderEntry3).AccessSecurityDomains;
                    }
                    else
                    {
                        if (Refresh) (Entity as FileEntry16).RefreshAccessSecurityDomains = true;
                        accessSecurityDomains.CurrentEntities = (Entity as FileEntry16).AccessSecurityDomains;
                    }
                }
            });
            return AsyncOperationWorker.BeginInvoke(new AsyncCallback(ar => { if (!accessSecurityDomainsSkipped) EndLoadAccessSecurityDomains(ar, OriginalCompletionCallback); }), ProcessorAsyncState);
        }

        /// <summary>
        /// Finishes the access-security load on the stored dispatcher with Reload, then calls back.
        /// </summary>
        public void EndLoadAccessSecurityDomains(IAsyncResult ar, System.AsyncCallback OriginalCompletionCallback)
        {
            accessSecurityDomainsCompleted = true;
            if (!callDispatcher.CheckAccess())
            {
                callDispatcher.Invoke(new AsyncInvoker(EndLoadAccessSecurityDomains), new object[] { ar, OriginalCompletionCallback });
                return;
            }
            accessSecurityDomains.Reload();
            if (OriginalCompletionCallback != null) OriginalCompletionCallback(ar);
        }

        /// <summary>
        /// AccessSecurityViewModel over the record's RoleDomains. It is not part of Siblings or
        /// Filters, but ExtraChildren reads its loaded items, so reading Children triggers its
        /// load.
        /// </summary>
        public AccessSecurityViewModel RoleDomains { 
            get { if (roleDomains == null) 
                    LoadRoleDomains(); 
                return roleDomains;
            }
            set
            {
                if (value == null)
                    roleDomains = null;
            }
        }

        /// <summary>
        /// Same window choice as the other parameterless loaders, with the values mapped as in the
        /// overload below.
        /// </summary>
        public void LoadRoleDomains()
        {
            if (page != null && page.Selection != null)
                LoadRoleDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false);
            else
                LoadRoleDomains(20, 50, false);
        }

        /// <summary>
        /// Differs from the other Load methods: AllowedItemsNum sets PageWindow and PageStep,
        /// SuggestChildrenNum sets ItemsPerPage, and RefreshPages takes the place of Reload. With
        /// no page, PageWindow and PageStep become 20 and ItemsPerPage becomes 50.
        /// </summary>
        public void LoadRoleDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh)
        {
            if (!Refresh && roleDomains != null) return;
            if (roleDomains == null) roleDomains = new AccessSecurityViewModel();
            if (roleDomains.PageWindow != AllowedItemsNum)
            {
                roleDomains.PageWindow = AllowedItemsNum;
                roleDomains.PageStep = AllowedItemsNum;
            }
            if (roleDomains.ItemsPerPage != SuggestChildrenNum) roleDomains.ItemsPerPage = SuggestChildrenNum;
            
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh) (Entity as FolderEntry3).RefreshRoleDomains = true;
                roleDomains.CurrentRecords = (Entity as FolderEntry3).RoleDomains;
            }
            else
            {
                if (Refresh) (Entity as FileEntry16).RefreshRoleDomains = true;
                roleDomains.CurrentEntities = (Entity as FileEntry16).RoleDomains;
            }
            roleDomains.RefreshPages();            
        }

        /// <summary>
        /// Asynchronous form of LoadRoleDomains() with the same window choice.
        /// </summary>
        public IAsyncResult BeginLoadRoleDomains(System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (page != null && page.Selection != null)
                return BeginLoadRoleDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            else
                return BeginLoadRoleDomains(20, 50, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
        }

        /// <summary>
        /// Asynchronous form with the same RoleDomains mapping of window values to PageWindow,
        /// PageStep and ItemsPerPage.
        /// </summary>
        public IAsyncResult BeginLoadRoleDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh, System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (!Refresh && roleDomains != null)
            {
                if (OriginalCompletionCallback != null)
                {
                    var done = new CompletedAsyncResult();
                    done.AsyncState = ProcessorAsyncState;
                    OriginalCompletionCallback(done);
                }
                return null;
            }
            callDispatcher = CallContextDispatcher;
            bool roleDomainsSkipped = false;
            var AsyncOperationWorker = new Action(() =>
            {
                roleDomainsCompleted = false;
                lock (this)
                {
                    if (roleDomainsCompleted)
                    {
                        var completed = new CompletedAsyncResult();
                        completed.AsyncState = ProcessorAsyncState;
                        roleDomainsSkipped = true;
                        EndLoadRoleDomains(completed, OriginalCompletionCallback);
                        return;
                    }
                    CallContextDispatcher.Invoke(new Action(() =>
                    {
                        roleDomains = new AccessSecurityViewModel();
                    }), null);
                    if (roleDomains.PageWindow != AllowedItemsNum)
                    {
                        roleDomains.PageWindow = AllowedItemsNum;
                        roleDomains.PageStep = AllowedItemsNum;
                    }
                    if (roleDomains.ItemsPerPage != SuggestChildrenNum) roleDomains.ItemsPerPage = SuggestChildrenNum;
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        if (Refresh) (Entity as FolderEntry3).RefreshRoleDomains = true;
                        roleDomains.CurrentRecords = (Entity as FolderEntry3).RoleDomains;
                    }
                    else
                    {
                        if (Refresh) (Entity as FileEntry16).RefreshRoleDomains = true;
                        roleDomains.CurrentEntities = (Entity as FileEntry16).RoleDomains;
                    }
                }
            });
            return AsyncOperationWorker.BeginInvoke(new AsyncCallback(ar => { if (!roleDomainsSkipped) EndLoadRoleDomains(ar, OriginalCompletionCallback); }), ProcessorAsyncState);
        }

        /// <summary>
        /// Finishes with RefreshPages rather than Reload, on the stored dispatcher.
        /// </summary>
        public void EndLoadRoleDomains(IAsyncResult ar, System.AsyncCallback OriginalCompletionCallback)
        {
            roleDomainsCompleted = true;
            if (!callDispatcher.CheckAccess())
            {
                callDispatcher.Invoke(new AsyncInvoker(EndLoadRoleDomains), new object[] { ar, OriginalCompletionCallback });
                return;
            }
            roleDomains.RefreshPages();
            if (OriginalCompletionCallback != null) OriginalCompletionCallback(ar);
        }

        /// <summary>
        /// PagedDataSource2 over the record's ExtSecurityDomains, selected by the title
        /// Ext_AccessSecurityDomains.
        /// </summary>
        public PagedDataSource2 ExtSecurityDomains { 
            get { if (extSecurityDomains == null) 
                    LoadExtSecurityDomains(); 
                return extSecurityDomains;
            }
            set
            {
                if (value == null)
                    extSecurityDomains = null;
            }
        }

        /// <summary>
        /// Same window choice as the other parameterless loaders.
        /// </summary>
        public void LoadExtSecurityDomains()
        {
            if (page != null && page.Selection != null)
                LoadExtSecurityDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false);
            else
                LoadExtSecurityDomains(20, 50, false);
        }

        /// <summary>
        /// Same steps as LoadAccountDomains. In FolderEntry3 mode a refresh clears
        /// IsExtSecurityDomainsLoaded; FileEntry16 mode sets RefreshExtSecurityDomains.
        /// </summary>
        public void LoadExtSecurityDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh)
        {
            if (!Refresh && extSecurityDomains != null) return;
            if (extSecurityDomains == null) extSecurityDomains = new PagedDataSource2();
            if (extSecurityDomains.PageWindow != AllowedItemsNum)
            {
                extSecurityDomains.PageWindow = AllowedItemsNum;
                extSecurityDomains.PrefetchDistance = AllowedItemsNum;
            }
            if (extSecurityDomains.CurrentPageIndex != SuggestChildrenNum) extSecurityDomains.CurrentPageIndex = SuggestChildrenNum;
            
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh) (Entity as FolderEntry3).IsExtSecurityDomainsLoaded = false;
                extSecurityDomains.CurrentRecords = (Entity as FolderEntry3).ExtSecurityDomains;
            }
            else
            {
                if (Refresh) (Entity as FileEntry16).RefreshExtSecurityDomains = true;
                extSecurityDomains.CurrentEntities = (Entity as FileEntry16).ExtSecurityDomains;
            }
            extSecurityDomains.Reload();            
        }

        /// <summary>
        /// Asynchronous form of LoadExtSecurityDomains() with the same window choice.
        /// </summary>
        public IAsyncResult BeginLoadExtSecurityDomains(System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (page != null && page.Selection != null)
                return BeginLoadExtSecurityDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            else
                return BeginLoadExtSecurityDomains(20, 50, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
        }

        /// <summary>
        /// Same flow as BeginLoadAccountDomains, with its own skipped and completed flags.
        /// </summary>
        public IAsyncResult BeginLoadExtSecurityDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh, System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (!Refresh && extSecurityDomains != null)
            {
                if (OriginalCompletionCallback != null)
                {
                    var done = new CompletedAsyncResult();
                    done.AsyncState = ProcessorAsyncState;
                    OriginalCompletionCallback(done);
                }
                return null;
            }
            callDispatcher = CallContextDispatcher;
            bool extSecurityDomainsSkipped = false;
            var AsyncOperationWorker = new Action(() =>
            {
                extSecurityDomainsCompleted = false;
                lock (this)
                {
                    if (extSecurityDomainsCompleted)
                    {
                        var completed = new CompletedAsyncResult();
                        completed.AsyncState = ProcessorAsyncState;
                        extSecurityDomainsSkipped = true;
                        EndLoadExtSecurityDomains(completed, OriginalCompletionCallback);
                        return;
                    }
                    CallContextDispatcher.Invoke(new Action(() =>
                    {
                        extSecurityDomains = new PagedDataSource2();
                    }), null);
                    if (extSecurityDomains.PageWindow != AllowedItemsNum)
                    {
                        extSecurityDomains.PageWindow = AllowedItemsNum;
                        extSecurityDomains.PrefetchDistance = AllowedItemsNum;
                    }
                    if (extSecurityDomains.CurrentPageIndex != SuggestChildrenNum) extSecurityDomains.CurrentPageIndex = SuggestChildrenNum;
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        if (Refresh) (Entity as FolderEntry3).IsExtSecurityDomainsLoaded = false;
                        extSecurityDomains.CurrentRecords = (Entity as FolderEntry3).ExtSecurityDomains;
                    }
                    else
                    {
                        if (Refresh) (Entity as FileEntry16).RefreshExtSecurityDomains = true;
                        extSecurityDomains.CurrentEntities = (Entity as FileEntry16).ExtSecurityDomains;
                    }
                }
            });
            return AsyncOperationWorker.BeginInvoke(new AsyncCallback(ar => { if (!extSecurityDomainsSkipped) EndLoadExtSecurityDomains(ar, OriginalCompletionCallback); }), ProcessorAsyncState);
        }

        /// <summary>
        /// Reloads ExtSecurityDomains on the stored dispatcher, then calls back.
        /// </summary>
        public void EndLoadExtSecurityDomains(IAsyncResult ar, System.AsyncCallback OriginalCompletionCallback)
        {
            extSecurityDomainsCompleted = true;
            if (!callDispatcher.CheckAccess())
            {
                callDispatcher.Invoke(new AsyncInvoker(EndLoadExtSecurityDomains), new object[] { ar, OriginalCompletionCallback });
                return;
            }
            extSecurityDomains.Reload();
            if (OriginalCompletionCallback != null) OriginalCompletionCallback(ar);
        }

        /// <summary>
        /// ColumnCatalog over the record's SecurityDomains, built on first read and selected by the
        /// title SecurityDomains.
        /// </summary>
        public ColumnCatalog SecurityDomains { 
            get { if (securityDomains == null) 
                    LoadSecurityDomains(); 
                return securityDomains;
            }
            set
            {
                if (value == null)
                    securityDomains = null;
            }
        }

        /// <summary>
        /// Same window choice as the other parameterless loaders.
        /// </summary>
        public void LoadSecurityDomains()
        {
            if (page != null && page.Selection != null)
                LoadSecurityDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false);
            else
                LoadSecurityDomains(20, 50, false);
        }

        /// <summary>
        /// Same steps as LoadAccountDomains. In FolderEntry3 mode a refresh clears
        /// IsSecurityDomainsLoaded; FileEntry16 mode sets RefreshSecurityDomains.
        /// </summary>
        public void LoadSecurityDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh)
        {
            if (!Refresh && securityDomains != null) return;
            if (securityDomains == null) securityDomains = new ColumnCatalog();
            if (securityDomains.PageWindow != AllowedItemsNum)
            {
                securityDomains.PageWindow = AllowedItemsNum;
                securityDomains.PrefetchDistance = AllowedItemsNum;
            }
            if (securityDomains.CurrentPageIndex != SuggestChildrenNum) securityDomains.CurrentPageIndex = SuggestChildrenNum;
            
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh) (Entity as FolderEntry3).IsSecurityDomainsLoaded = false;
                securityDomains.CurrentRecords = (Entity as FolderEntry3).SecurityDomains;
            }
            else
            {
                if (Refresh) (Entity as FileEntry16).RefreshSecurityDomains = true;
                securityDomains.CurrentEntities = (Entity as FileEntry16).SecurityDomains;
            }
            securityDomains.Reload();            
        }

        /// <summary>
        /// Asynchronous form of LoadSecurityDomains() with the same window choice.
        /// </summary>
        public IAsyncResult BeginLoadSecurityDomains(System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (page != null && page.Selection != null)
                return BeginLoadSecurityDomains(page.Selection.PageWindow, page.Selection.CurrentPageIndex, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            else
                return BeginLoadSecurityDomains(20, 50, false, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
        }

        /// <summary>
        /// Same flow as BeginLoadAccountDomains, with a new ColumnCatalog created on the caller's
        /// dispatcher.
        /// </summary>
        public IAsyncResult BeginLoadSecurityDomains(int AllowedItemsNum, int SuggestChildrenNum, bool Refresh, System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
        {
            if (!Refresh && securityDomains != null)
            {
                if (OriginalCompletionCallback != null)
                {
                    var done = new CompletedAsyncResult();
                    done.AsyncState = ProcessorAsyncState;
                    OriginalCompletionCallback(done);
                }
                return null;
            }
            callDispatcher = CallContextDispatcher;
            bool securityDomainsSkipped = false;
            var AsyncOperationWorker = new Action(() =>
            {
                securityDomainsCompleted = false;
                lock (this)
                {
                    if (securityDomainsCompleted)
                    {
                        var completed = new CompletedAsyncResult();
                        completed.AsyncState = ProcessorAsyncState;
                        securityDomainsSkipped = true;
                        EndLoadSecurityDomains(completed, OriginalCompletionCallback);
                        return;
                    }
                    CallContextDispatcher.Invoke(new Action(() =>
                    {
                        securityDomains = new ColumnCatalog();
                    }), null);
                    if (securityDomains.PageWindow != AllowedItemsNum)
                    {
                        securityDomains.PageWindow = AllowedItemsNum;
                        securityDomains.PrefetchDistance = AllowedItemsNum;
                    }
                    if (securityDomains.CurrentPageIndex != SuggestChildrenNum) securityDomains.CurrentPageIndex = SuggestChildrenNum;
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        if (Refresh) (Entity as FolderEntry3).IsSecurityDomainsLoaded = false;
                        securityDomains.CurrentRecords = (Entity as FolderEntry3).SecurityDomains;
                    }
                    else
                    {
                        if (Refresh) (Entity as FileEntry16).RefreshSecurityDomains = true;
                        securityDomains.CurrentEntities = (Entity as FileEntry16).SecurityDomains;
                    }
                }
            });
            return AsyncOperationWorker.BeginInvoke(new AsyncCallback(ar => { if (!securityDomainsSkipped) EndLoadSecurityDomains(ar, OriginalCompletionCallback); }), ProcessorAsyncState);
        }

        /// <summary>
        /// Reloads SecurityDomains on the stored dispatcher, then calls back.
        /// </summary>
        public void EndLoadSecurityDomains(IAsyncResult ar, System.AsyncCallback OriginalCompletionCallback)
        {
            securityDomainsCompleted = true;
            if (!callDispatcher.CheckAccess())
            {
                callDispatcher.Invoke(new AsyncInvoker(EndLoadSecurityDomains), new object[] { ar, OriginalCompletionCallback });
                return;
            }
            securityDomains.Reload();
            if (OriginalCompletionCallback != null) OriginalCompletionCallback(ar);
        }

        /// <summary>
        /// Documents of AccountDomainItems followed by the loaded items of RoleDomains. Both are
        /// read through their lazy getters, so each container is built on first use, and a new
        /// array is built on each read.
        /// </summary>
        protected IDocumentEntity[] ExtraChildren
        {
            get
            {
                var ret = new List<IDocumentEntity>();
                ret.AddRange(AccountDomainItems.GetDocuments());
                ret.AddRange(RoleDomains.GetLoadedItems());
                return ret.ToArray();
            }
        }

    public bool IsReadOnly2 { 
        get 
        {
            return true;
        }
    }

    /// <summary>
    /// Concatenates the documents of the five containers that Filters exposes, in the same order,
    /// loading any not yet built; duplicates are kept.
    /// </summary>
    public IDocumentEntity[] Siblings {
        get {
            IPagedDocument[] cList = new IPagedDocument[] { AccountDomains, ExtAccountDomains, AccessSecurityDomains, ExtSecurityDomains, SecurityDomains };
            List<IDocumentEntity> ret = new List<IDocumentEntity>();
            foreach(IPagedDocument c in cList) ret.AddRange(c.GetDocuments());
            return ret.ToArray();
        }
    }

    /// <summary>
    /// Built once as five PageHost descriptors, each from FileSystemSyncView.ViewFactory when one
    /// is set and a plain PageHost otherwise. Each Title matches a case label in Select and the
    /// other lookup methods, so a host from this array can be passed back with its Title as clName.
    /// The Ext hosts share their EntityKind with the matching base host but have their own
    /// RelationKind.
    /// </summary>
    public PageHost[] Filters { 
        get 
            {
                if (filters == null) {
                    var l = new List<PageHost>();
                    var accountDomainsHost = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.CreateNew();
                    accountDomainsHost.RelationKind = RecordKind.Value2;
                    accountDomainsHost.EntityKind = RecordKind.Value2;
                    accountDomainsHost.Title = "AccessAccountDomains";
                    accountDomainsHost.IsLoaded = false;
                    l.Add(accountDomainsHost);
                    var extAccountDomainsHost = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.CreateNew();
                    extAccountDomainsHost.RelationKind = RecordKind.Value84;
                    extAccountDomainsHost.EntityKind = RecordKind.Value2;
                    extAccountDomainsHost.Title = "Ext_AccessAccountDomains";
                    extAccountDomainsHost.IsLoaded = false;
                    l.Add(extAccountDomainsHost);
                    var accessSecurityDomainsHost = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.CreateNew();
                    accessSecurityDomainsHost.RelationKind = RecordKind.Value6;
                    accessSecurityDomainsHost.EntityKind = RecordKind.Value6;
                    accessSecurityDomainsHost.Title = "AccessSecurityDomains";
                    accessSecurityDomainsHost.IsLoaded = false;
                    l.Add(accessSecurityDomainsHost);
                    var extSecurityDomainsHost = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.CreateNew();
                    extSecurityDomainsHost.RelationKind = RecordKind.Value85;
                    extSecurityDomainsHost.EntityKind = RecordKind.Value6;
                    extSecurityDomainsHost.Title = "Ext_AccessSecurityDomains";
                    extSecurityDomainsHost.IsLoaded = false;
                    l.Add(extSecurityDomainsHost);
                    var securityDomainsHost = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.CreateNew();
                    securityDomainsHost.RelationKind = RecordKind.Value57;
                    securityDomainsHost.EntityKind = RecordKind.Value57;
                    securityDomainsHost.Title = "SecurityDomains";
                    securityDomainsHost.IsLoaded = false;
                    l.Add(securityDomainsHost);
                    filters = l.ToArray();
                }
                return filters; 
            }
        // Acts only on null, which forces a rebuild on the next read.
        set
        {
            if (value == null) filters = null;
        }
    }

    /// <summary>
    /// Loads the container named by clName with the host's PageWindow and CurrentPageIndex, points
    /// com.OriginalSource at it and returns its documents. The page selection is detached for the
    /// duration and reattached afterwards. With Refresh set, the cached container is dropped first,
    /// so a new one is built. An unknown name returns an empty array without touching the
    /// selection.
    /// </summary>
    public IDocumentEntity[] Select(PageHost com, string clName, bool Refresh)
    {
        switch(clName) 
        {
            case "AccessAccountDomains":
                // Requires com, whose PageWindow and CurrentPageIndex set the window, and a
                // Selection on page whenever page is set.
                if (page != null) page.Selection.OnDetached(); if(Refresh) accountDomains = null;
                LoadAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                // Reading AccountDomains here returns the container just loaded, not a new one.
                if (com != null) com.OriginalSource = AccountDomains;
                var retVal0 = AccountDomains.GetDocuments();
                if (page != null) page.Selection.OnAttached();
                return retVal0;
            case "Ext_AccessAccountDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extAccountDomains = null;
                LoadExtAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = ExtAccountDomains;
                var retVal1 = ExtAccountDomains.GetDocuments();
                if (page != null) page.Selection.OnAttached();
                return retVal1;
            case "AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) accessSecurityDomains = null;
                LoadAccessSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = AccessSecurityDomains;
                var retVal2 = AccessSecurityDomains.GetDocuments();
                if (page != null) page.Selection.OnAttached();
                return retVal2;
            case "Ext_AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extSecurityDomains = null;
                LoadExtSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = ExtSecurityDomains;
                var retVal3 = ExtSecurityDomains.GetDocuments();
                if (page != null) page.Selection.OnAttached();
                return retVal3;
            case "SecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) securityDomains = null;
                LoadSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = SecurityDomains;
                var retVal4 = SecurityDomains.GetDocuments();
                if (page != null) page.Selection.OnAttached();
                return retVal4;
        }
        return new IDocumentEntity[] { };
    }

    /// <summary>
    /// Asynchronous form of Select. It detaches the page selection, drops the container when
    /// Refresh is set and starts the matching BeginLoad, but neither reattaches nor returns
    /// documents; Collect does both. An already built container without Refresh completes at once
    /// with a null return. An unknown name returns null, and the callback never runs.
    /// </summary>
    public IAsyncResult BeginSelect(PageHost com, string clName, bool Refresh, System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState
    ) {
        switch (clName) 
        {
            case "AccessAccountDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) accountDomains = null;
                return BeginLoadAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "Ext_AccessAccountDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extAccountDomains = null;
                return BeginLoadExtAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) accessSecurityDomains = null;
                return BeginLoadAccessSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "Ext_AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extSecurityDomains = null;
                return BeginLoadExtSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "SecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) securityDomains = null;
                return BeginLoadSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
        }
        return null;
    }

    /// <summary>
    /// Reads the documents of the named container and reattaches the page selection, the steps
    /// BeginSelect leaves out; it calls OnAttached without a matching OnDetached. Refresh is not
    /// read. If the container was never built, its property getter loads it synchronously with the
    /// page's window.
    /// </summary>
    public IDocumentEntity[] Collect(PageHost com, string clName, bool Refresh) {
        switch (clName) 
        {
            case "AccessAccountDomains":
                if (com != null) com.OriginalSource = AccountDomains; var retVal0 = AccountDomains.GetDocuments();
                if (page != null) page.Selection.OnAttached(); return retVal0;
            case "Ext_AccessAccountDomains":
                if (com != null) com.OriginalSource = ExtAccountDomains; var retVal1 = ExtAccountDomains.GetDocuments();
                if (page != null) page.Selection.OnAttached(); return retVal1;
            case "AccessSecurityDomains":
                if (com != null) com.OriginalSource = AccessSecurityDomains; var retVal2 = AccessSecurityDomains.GetDocuments();
                if (page != null) page.Selection.OnAttached(); return retVal2;
            case "Ext_AccessSecurityDomains":
                if (com != null) com.OriginalSource = ExtSecurityDomains; var retVal3 = ExtSecurityDomains.GetDocuments();
                if (page != null) page.Selection.OnAttached(); return retVal3;
            case "SecurityDomains":
                if (com != null) com.OriginalSource = SecurityDomains; var retVal4 = SecurityDomains.GetDocuments();
                if (page != null) page.Selection.OnAttached(); return retVal4;
        }
        return new IDocumentEntity[] { };
    }

    /// <summary>
    /// Same steps as Select, but returns every page of the container through GetAllPages instead of
    /// its documents.
    /// </summary>
    public IPageSource[] Search(PageHost com, string clName, bool Refresh) {
        switch (clName) 
        {
            case "AccessAccountDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) accountDomains = null;
                LoadAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = AccountDomains;
                var retVal0 = AccountDomains.GetAllPages();
                if (page != null) page.Selection.OnAttached();
                return retVal0;
            case "Ext_AccessAccountDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extAccountDomains = null;
                LoadExtAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = ExtAccountDomains;
                var retVal1 = ExtAccountDomains.GetAllPages();
                if (page != null) page.Selection.OnAttached();
                return retVal1;
            case "AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) accessSecurityDomains = null;
                LoadAccessSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = AccessSecurityDomains;
                var retVal2 = AccessSecurityDomains.GetAllPages();
                if (page != null) page.Selection.OnAttached();
                return retVal2;
            case "Ext_AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extSecurityDomains = null;
                LoadExtSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = ExtSecurityDomains;
                var retVal3 = ExtSecurityDomains.GetAllPages();
                if (page != null) page.Selection.OnAttached();
                return retVal3;
            case "SecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) securityDomains = null;
                LoadSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = SecurityDomains;
                var retVal4 = SecurityDomains.GetAllPages();
                if (page != null) page.Selection.OnAttached();
                return retVal4;
        }
        return new IPageSource[] { };
    }
            
    /// <summary>
    /// Same dispatch as BeginSelect, including the null return for unknown names; Lookup reads the
    /// result.
    /// </summary>
    public IAsyncResult BeginSearch(PageHost com, string clName, bool Refresh, System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
    {
        switch (clName) 
        {
            case "AccessAccountDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) accountDomains = null;
                return BeginLoadAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "Ext_AccessAccountDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extAccountDomains = null;
                return BeginLoadExtAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) accessSecurityDomains = null;
                return BeginLoadAccessSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "Ext_AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extSecurityDomains = null;
                return BeginLoadExtSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "SecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) securityDomains = null;
                return BeginLoadSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
        }
        return null;
    }

    /// <summary>
    /// Counterpart of Collect that returns GetAllPages and reattaches the selection without
    /// detaching it first.
    /// </summary>
    public IPageSource[] Lookup(PageHost com, string clName, bool Refresh) {
        switch (clName) 
        {
            case "AccessAccountDomains":
                if (com != null) com.OriginalSource = AccountDomains; var retVal0 = AccountDomains.GetAllPages();
                if (page != null) page.Selection.OnAttached(); return retVal0;
            case "Ext_AccessAccountDomains":
                if (com != null) com.OriginalSource = ExtAccountDomains; var retVal1 = ExtAccountDomains.GetAllPages();
                if (page != null) page.Selection.OnAttached(); return retVal1;
            case "AccessSecurityDomains":
                if (com != null) com.OriginalSource = AccessSecurityDomains; var retVal2 = AccessSecurityDomains.GetAllPages();
                if (page != null) page.Selection.OnAttached(); return retVal2;
            case "Ext_AccessSecurityDomains":
                if (com != null) com.OriginalSource = ExtSecurityDomains; var retVal3 = ExtSecurityDomains.GetAllPages();
                if (page != null) page.Selection.OnAttached(); return retVal3;
            case "SecurityDomains":
                if (com != null) com.OriginalSource = SecurityDomains; var retVal4 = SecurityDomains.GetAllPages();
                if (page != null) page.Selection.OnAttached(); return retVal4;
        }
        return new IPageSource[] { };
    }

    /// <summary>
    /// Same steps as Select, returning only the pages in the current window through
    /// FetchWindowPages.
    /// </summary>
    public IPageSource[] Resolve(PageHost com, string clName, bool Refresh) {
        switch (clName) 
        {
            case "AccessAccountDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) accountDomains = null;
                LoadAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = AccountDomains;
                var retVal0 = AccountDomains.FetchWindowPages();
                if (page != null) page.Selection.OnAttached();
                return retVal0;
            case "Ext_AccessAccountDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extAccountDomains = null;
                LoadExtAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = ExtAccountDomains;
                var retVal1 = ExtAccountDomains.FetchWindowPages();
                if (page != null) page.Selection.OnAttached();
                return retVal1;
            case "AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) accessSecurityDomains = null;
                LoadAccessSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = AccessSecurityDomains;
                var retVal2 = AccessSecurityDomains.FetchWindowPages();
                if (page != null) page.Selection.OnAttached();
                return retVal2;
            case "Ext_AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extSecurityDomains = null;
                LoadExtSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = ExtSecurityDomains;
                var retVal3 = ExtSecurityDomains.FetchWindowPages();
                if (page != null) page.Selection.OnAttached();
                return retVal3;
            case "SecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) securityDomains = null;
                LoadSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh);
                if (com != null) com.OriginalSource = SecurityDomains;
                var retVal4 = SecurityDomains.FetchWindowPages();
                if (page != null) page.Selection.OnAttached();
                return retVal4;
        }
        return new IPageSource[] { };
    }

    /// <summary>
    /// Same dispatch as BeginSelect; Find reads the windowed pages afterwards.
    /// </summary>
    public IAsyncResult BeginResolve(PageHost com, string clName, bool Refresh, System.Windows.Threading.Dispatcher CallContextDispatcher, System.AsyncCallback OriginalCompletionCallback, object ProcessorAsyncState)
    {
        switch (clName) 
        {
            case "AccessAccountDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) accountDomains = null;
                return BeginLoadAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "Ext_AccessAccountDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extAccountDomains = null;
                return BeginLoadExtAccountDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) accessSecurityDomains = null;
                return BeginLoadAccessSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "Ext_AccessSecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) extSecurityDomains = null;
                return BeginLoadExtSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
            case "SecurityDomains":
                if (page != null) page.Selection.OnDetached(); if(Refresh) securityDomains = null;
                return BeginLoadSecurityDomains(com.PageWindow, com.CurrentPageIndex, Refresh, CallContextDispatcher, OriginalCompletionCallback, ProcessorAsyncState);
        }
        return null;
    }

    /// <summary>
    /// Counterpart of Collect that returns FetchWindowPages and reattaches the page selection.
    /// </summary>
    public IPageSource[] Find(PageHost com, string clName, bool Refresh) {
        switch (clName) 
        {
            case "AccessAccountDomains":
                if (com != null) com.OriginalSource = AccountDomains; var retVal0 = AccountDomains.FetchWindowPages();
                if (page != null) page.Selection.OnAttached(); return retVal0;
            case "Ext_AccessAccountDomains":
                if (com != null) com.OriginalSource = ExtAccountDomains; var retVal1 = ExtAccountDomains.FetchWindowPages();
                if (page != null) page.Selection.OnAttached(); return retVal1;
            case "AccessSecurityDomains":
                if (com != null) com.OriginalSource = AccessSecurityDomains; var retVal2 = AccessSecurityDomains.FetchWindowPages();
                if (page != null) page.Selection.OnAttached(); return retVal2;
            case "Ext_AccessSecurityDomains":
                if (com != null) com.OriginalSource = ExtSecurityDomains; var retVal3 = ExtSecurityDomains.FetchWindowPages();
                if (page != null) page.Selection.OnAttached(); return retVal3;
            case "SecurityDomains":
                if (com != null) com.OriginalSource = SecurityDomains; var retVal4 = SecurityDomains.FetchWindowPages();
                if (page != null) page.Selection.OnAttached(); return retVal4;
        }
        return new IPageSource[] { };
    }
            
    /// <summary>
    /// Moves the window of the named container forward by one PageWindow, when CanUndo allows, and
    /// returns the pages now in the window; for a PageWindow of 20 the shift is +20. A failed shift
    /// gives null. When CanUndo is false no shift happens, and an empty array comes back because
    /// success starts true. Unknown names also give an empty array.
    /// </summary>
    public IPageSource[] FindByName(string clName) {
        bool success = true;
        switch (clName) 
        {
            case "AccessAccountDomains":
                var accountDomainPages = new List<IPageSource>();
                if (AccountDomains.CanUndo) {
                    AccountDomains.ShiftWindowLocked(AccountDomains.PageWindow, out success);
                    // The foreach casts each window page to the named element type, AccountDomain
                    // for both account-domain containers.
                    if (success) foreach (AccountDomain i in AccountDomains.WindowPages) {
                        accountDomainPages.Add(i);
                    }                
                }
                return success ? accountDomainPages.ToArray() : null;
            case "Ext_AccessAccountDomains":
                var extAccountDomainPages = new List<IPageSource>();
                if (ExtAccountDomains.CanUndo) {
                    ExtAccountDomains.ShiftWindowLocked(ExtAccountDomains.PageWindow, out success);
                    if (success) foreach (AccountDomain i in ExtAccountDomains.WindowPages) {
                        extAccountDomainPages.Add(i);
                    }                
                }
                return success ? extAccountDomainPages.ToArray() : null;
            case "AccessSecurityDomains":
                var accessSecurityDomainPages = new List<IPageSource>();
                if (AccessSecurityDomains.CanUndo) {
                    AccessSecurityDomains.ShiftWindowLocked(AccessSecurityDomains.PageWindow, out success);
                    // Pages of both security-domain data sources are cast to SortableItemList16.
                    if (success) foreach (SortableItemList16 i in AccessSecurityDomains.WindowPages) {
                        accessSecurityDomainPages.Add(i);
                    }                
                }
                return success ? accessSecurityDomainPages.ToArray() : null;
            case "Ext_AccessSecurityDomains":
                var extSecurityDomainPages = new List<IPageSource>();
                if (ExtSecurityDomains.CanUndo) {
                    ExtSecurityDomains.ShiftWindowLocked(ExtSecurityDomains.PageWindow, out success);
                    if (success) foreach (SortableItemList16 i in ExtSecurityDomains.WindowPages) {
                        extSecurityDomainPages.Add(i);
                    }                
                }
                return success ? extSecurityDomainPages.ToArray() : null;
            case "SecurityDomains":
                var securityDomainPages = new List<IPageSource>();
                if (SecurityDomains.CanUndo) {
                    SecurityDomains.ShiftWindowLocked(SecurityDomains.PageWindow, out success);
                    // SecurityDomains pages are cast to ItemListModel.
                    if (success) foreach (ItemListModel i in SecurityDomains.WindowPages) {
                        securityDomainPages.Add(i);
                    }                
                }
                return success ? securityDomainPages.ToArray() : null;
        }
        return new IPageSource[] { };
    }
            
    /// <summary>
    /// Mirror of FindByName that shifts the window back by one PageWindow when CanRedo allows, for
    /// example by -20 for a PageWindow of 20. The null and empty results follow the same rules.
    /// </summary>
    public IPageSource[] FindByPath(string clName) {
        bool success = true;
        switch (clName) 
        {
            case "AccessAccountDomains":
                var accountDomainPages = new List<IPageSource>();
                if (AccountDomains.CanRedo) {
                    AccountDomains.ShiftWindowLocked(-AccountDomains.PageWindow, out success);
                    if (success) foreach (AccountDomain i in AccountDomains.WindowPages) {
                        accountDomainPages.Add(i);
                    }                
                }
                return success ? accountDomainPages.ToArray() : null;
            case "Ext_AccessAccountDomains":
                var extAccountDomainPages = new List<IPageSource>();
                if (ExtAccountDomains.CanRedo) {
                    ExtAccountDomains.ShiftWindowLocked(-ExtAccountDomains.PageWindow, out success);
                    if (success) foreach (AccountDomain i in ExtAccountDomains.WindowPages) {
                        extAccountDomainPages.Add(i);
                    }                
                }
                return success ? extAccountDomainPages.ToArray() : null;
            case "AccessSecurityDomains":
                var accessSecurityDomainPages = new List<IPageSource>();
                if (AccessSecurityDomains.CanRedo) {
                    AccessSecurityDomains.ShiftWindowLocked(-AccessSecurityDomains.PageWindow, out success);
                    if (success) foreach (SortableItemList16 i in AccessSecurityDomains.WindowPages) {
                        accessSecurityDomainPages.Add(i);
                    }                
                }
                return success ? accessSecurityDomainPages.ToArray() : null;
            case "Ext_AccessSecurityDomains":
                var extSecurityDomainPages = new List<IPageSource>();
                if (ExtSecurityDomains.CanRedo) {
                    ExtSecurityDomains.ShiftWindowLocked(-ExtSecurityDomains.PageWindow, out success);
                    if (success) foreach (SortableItemList16 i in ExtSecurityDomains.WindowPages) {
                        extSecurityDomainPages.Add(i);
                    }                
                }
                return success ? extSecurityDomainPages.ToArray() : null;
            case "SecurityDomains":
                var securityDomainPages = new List<IPageSource>();
                if (SecurityDomains.CanRedo) {
                    SecurityDomains.ShiftWindowLocked(-SecurityDomains.PageWindow, out success);
                    if (success) foreach (ItemListModel i in SecurityDomains.WindowPages) {
                        securityDomainPages.Add(i);
                    }                
                }
                return success ? securityDomainPages.ToArray() : null;
        }
        return new IPageSource[] { };
    }

		/// <summary>
		/// Flags the record NeedsRefresh, which makes any ColumnEntry2 that cached this entry as
		/// its Parent look it up again on its next read. A record must be attached.
		/// </summary>
		public void Commit()
		{
		    ((RecordBase)Entity).NeedsRefresh = true;
		}

        #region DependencyPropertyProxies for Database Binding

        protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(ColumnEntry2), new System.Windows.UIPropertyMetadata("SecurityDomain"));
        
        public static readonly System.Windows.DependencyProperty DisplayModeProperty = System.Windows.DependencyProperty.Register("DisplayMode", typeof(ContentMode), typeof(ColumnEntry2), new UIPropertyMetadata(ContentMode.Normal));
        
        /// <summary>
        /// One flag shared by all instances. Any IsDirty = true raises it, and AttachEntity
        /// leaves it as it was.
        /// </summary>
        public static bool SavePending = false;

        public static readonly System.Windows.DependencyProperty IsSelectedProperty = System.Windows.DependencyProperty.Register("IsSelected", typeof(bool), typeof(ColumnEntry2), new UIPropertyMetadata(false));

        /// <summary>
        /// Binding mirror of the record's NeedsRefresh, written by the NeedsRefresh setter. It has
        /// no changed callback, so setting it directly does not reach the record.
        /// </summary>
        public static readonly DependencyProperty NeedsRefreshProperty = DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(ColumnEntry2), new UIPropertyMetadata(false));

        /// <summary>
        /// Name and Code have no changed callback, so setting them only updates the cache; in this
        /// class, only SyncToEntity writes them into the record.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(ColumnEntry2), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CodeProperty = DependencyProperty.Register("Code", typeof(string), typeof(ColumnEntry2), new UIPropertyMetadata(null));

        /// <summary>
        /// Each callback from here down pushes a binding edit into the record. It returns when no
        /// record is attached, and raises IsDeferred so the record's resulting notification is
        /// forwarded rather than copied back into this property. It then assigns through the
        /// wrapper's setter, which writes only a changed value and marks the wrapper dirty, and
        /// finally lowers IsDeferred.
        /// </summary>
        public static readonly DependencyProperty PathProperty = DependencyProperty.Register("Path", typeof(string), typeof(ColumnEntry2), new UIPropertyMetadata(null, new PropertyChangedCallback((obj, e) =>
        {
            ColumnEntry2 item = obj as ColumnEntry2;
            // Reading item.Entity may re-fetch a released record by key, except while AttachEntity
            // is clearing.
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.Path = (string)e.NewValue;
            ((RecordBase)item.Entity).IsDeferred = false;
        })));

        /// <summary>
        /// Same write-back as Path. The default false is also what the getter returns when there is
        /// no record and no cached value.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(ColumnEntry2), new UIPropertyMetadata(false, new PropertyChangedCallback((obj, e) =>
        {
            ColumnEntry2 item = obj as ColumnEntry2;
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.IsEnabled = (bool)e.NewValue;
            ((RecordBase)item.Entity).IsDeferred = false;
        })));

        /// <summary>
        /// Same write-back as Path, through the IsReadOnly setter.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ColumnEntry2), new UIPropertyMetadata(false, new PropertyChangedCallback((obj, e) =>
        {
            ColumnEntry2 item = obj as ColumnEntry2;
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.IsReadOnly = (bool)e.NewValue;
            ((RecordBase)item.Entity).IsDeferred = false;
        })));

        /// <summary>
        /// Same write-back as Path, through the Owner setter.
        /// </summary>
        public static readonly DependencyProperty OwnerProperty = DependencyProperty.Register("Owner", typeof(string), typeof(ColumnEntry2), new UIPropertyMetadata(null, new PropertyChangedCallback((obj, e) =>
        {
            ColumnEntry2 item = obj as ColumnEntry2;
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.Owner = (string)e.NewValue;
            ((RecordBase)item.Entity).IsDeferred = false;
        })));

        /// <summary>
        /// Same write-back as Path. Label edits also change DisplayName and BuildPath output.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(ColumnEntry2), new UIPropertyMetadata(null, new PropertyChangedCallback((obj, e) =>
        {
            ColumnEntry2 item = obj as ColumnEntry2;
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.Label = (string)e.NewValue;
            ((RecordBase)item.Entity).IsDeferred = false;
        })));

        /// <summary>
        /// Filter is pushed only while the record's filter is active or the record is not ready.
        /// Because &amp;&amp; binds tighter than ||, the guard reads as (not active and ready) or
        /// no record. For example, an edit to the filter of a ready record whose filter is inactive
        /// stays in the cache only. The setter it reaches also sets IsMarked.
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(string), typeof(ColumnEntry2), new UIPropertyMetadata(null, new PropertyChangedCallback((obj, e) =>
        {
            ColumnEntry2 item = obj as ColumnEntry2;
            if (!item.IsFilterActive && item.IsReady || item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.Filter = (string)e.NewValue;
            ((RecordBase)item.Entity).IsDeferred = false;
        })));

        /// <summary>
        /// Same write-back as Path; the registered default is null, matching the three-state
        /// IsLocked.
        /// </summary>
        public static readonly DependencyProperty IsLockedProperty = DependencyProperty.Register("IsLocked", typeof(bool?), typeof(ColumnEntry2), new UIPropertyMetadata(null, new PropertyChangedCallback((obj, e) =>
        {
            ColumnEntry2 item = obj as ColumnEntry2;
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.IsLocked = (bool?)e.NewValue;
            ((RecordBase)item.Entity).IsDeferred = false;
        })));

        /// <summary>
        /// The edit goes through the ExpiresOn setter, which stores it in the record marked
        /// Unspecified.
        /// </summary>
        public static readonly DependencyProperty ExpiresOnProperty = DependencyProperty.Register("ExpiresOn", typeof(DateTime?), typeof(ColumnEntry2), new UIPropertyMetadata(null, new PropertyChangedCallback((obj, e) =>
        {
            ColumnEntry2 item = obj as ColumnEntry2;
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.ExpiresOn = (DateTime?)e.NewValue;
            ((RecordBase)item.Entity).IsDeferred = false;
        })));

        /// <summary>
        /// Same write-back as Path, through the Comment setter.
        /// </summary>
        public static readonly DependencyProperty CommentProperty = DependencyProperty.Register("Comment", typeof(string), typeof(ColumnEntry2), new UIPropertyMetadata(null, new PropertyChangedCallback((obj, e) =>
        {
            ColumnEntry2 item = obj as ColumnEntry2;
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.Comment = (string)e.NewValue;
            ((RecordBase)item.Entity).IsDeferred = false;
        })));

        /// <summary>
        /// Same write-back as Path; the nullable default lets Priority stay unset.
        /// </summary>
        public static readonly DependencyProperty PriorityProperty = DependencyProperty.Register("Priority", typeof(int?), typeof(ColumnEntry2), new UIPropertyMetadata(null, new PropertyChangedCallback((obj, e) =>
        {
            ColumnEntry2 item = obj as ColumnEntry2;
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.Priority = (int?)e.NewValue;
            ((RecordBase)item.Entity).IsDeferred = false;
        })));

        #endregion
    }
}
#endregion
