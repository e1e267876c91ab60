/*
 * Wraps one data-layer record, a FileChangeItem, in a WPF DependencyObject. Name, Title, Subtitle,
 * Description, Extra and Comment are mirrored into dependency properties. Edits made through the
 * CLR setters are written into the record on the dispatcher thread and mark the item dirty, and
 * change events raised by the record are copied back into the dependency properties before being
 * raised again. A record is bound through the Entity setter, which subscribes to it and calls
 * BindRecord; while none is bound, the Entity getter and the live-data getters can recover it from
 * the weakly held FilterBase by the last cached name. Seven handler collections are built lazily
 * by Ensure methods, loaded in the background by BeginLoad/EndLoad pairs, and reached through the
 * set names that Filters gives its seven PageHost objects and that Select, Search, Resolve and the
 * other switch methods dispatch on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileItem13 : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Identifier
        /// <summary>
        /// Registered read-only with a protected key, so only this class or a subclass can assign
        /// it; until one does, every instance reports the default string given in the metadata.
        /// </summary>
        protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileItem13),
        new UIPropertyMetadata("DataProcApplication")
		);
        /// <summary>
        /// A read-only property is read through the key's public DependencyProperty, because
        /// GetValue cannot take the key itself.
        /// </summary>
        public string Identifier { get { return (string)GetValue(IdentifierProperty.DependencyProperty); } }
        #endregion //Identifier

        #region DisplayName
        /// <summary>
        /// Rebuilt on every read from the current Subtitle, Extra and Comment values, so it raises
        /// no change notification of its own when those change.
        /// </summary>
        public string DisplayName { get { return FormatDisplayName(true); } }
        /// <summary>
        /// The full argument is not read. Each part is trimmed and a null part becomes an empty
        /// string, but the separators stay: Subtitle " Song ", Extra null and Comment "x" give
        /// "Song  (x)" with two spaces. Each of the three getters may block on the dispatcher and
        /// may try to resolve the record first.
        /// </summary>
        private string FormatDisplayName(bool full)
		{ return string.Format("{0} {1} ({2})", Subtitle != null ? Subtitle.Trim() : "", Extra != null ? Extra.Trim() : "", Comment != null ? Comment.Trim() : ""); }
		#endregion //DisplayName
		/// <summary>
		/// Constant false; no record state affects it.
		/// </summary>
		public bool IsHidden { get { return false; } }
		#region Observers

		/// <summary>
		/// The setter discards its value, so callers can only add to or remove from the one list
		/// created with the item. Entries are WeakReference objects, so the list does not keep its
		/// targets alive and a reader has to check Target for null.
		/// </summary>
		public List<WeakReference> Observers { get { return observers; } set { } }
		private List<WeakReference> observers = new List<WeakReference>();
		#endregion //Observers
		#region Record
		/// <summary>
		/// Goes through the Entity getter, so reading it can resolve a released record; the as cast
		/// yields null when no record is bound.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
		{ get { return Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase; } }
		#endregion //Record
		#region EntityReference
		#region provider

		/// <summary>
		/// Held only weakly: the getter returns null when nothing was set, when the target has been
		/// collected, or when the target is not a FilterBase. The Entity getter and the live-data
		/// getters use it to look the record up again by cachedName.
		/// </summary>
		public FileListPanel.FilterBase EntityReference
		{
			get { return entityReference == null ? null : entityReference.Target as FileListPanel.FilterBase; }
			// Each assignment wraps the value in a new WeakReference, null included, and a null
			// target makes the getter return null.
			set { entityReference = new WeakReference(value); }
		}
		private WeakReference entityReference = null;
		#endregion //provider
		#endregion //EntityReference

		/// <summary>
		/// Returns DisplayName, so text conversions of the item show subtitle, extra and comment
		/// rather than the name.
		/// </summary>
		public override string ToString()
		{ return DisplayName; }
		#region Document
		/// <summary>
		/// Null whenever no Page is assigned; otherwise the page's Filter, which may itself be
		/// null.
		/// </summary>
		public IPagedDocument Document { get { return Page != null ? Page.Filter : null; } }
		#endregion //Document
		#region Page
		/// <summary>
		/// A plain field-backed property that raises no change notification. The parameterless
		/// Ensure and BeginLoad overloads take their paging values from Page.Filter, and the
		/// set-name methods call SubscribeToContext and UnsubscribeFromContext on that filter.
		/// </summary>
		public SortableItemView Page
		{
			get { return page; }
			set { page = value; }
		}
		SortableItemView page = null;
		#endregion //Page
		/// <summary>
		/// A free slot for callers; no member of this class reads or writes it.
		/// </summary>
		public System.Object Tag = null;
		#region DisplayMode
		/// <summary>
		/// Standard dependency property with default ContentMode.Normal; it has no callback and is
		/// not connected to the record.
		/// </summary>
		public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register("DisplayMode", typeof(ContentMode), typeof(FileItem13),
		new UIPropertyMetadata(ContentMode.Normal)
		);
		public ContentMode DisplayMode { get { return (ContentMode)GetValue(DisplayModeProperty); } set { SetValue(DisplayModeProperty, value); } }
		#endregion //DisplayMode
		public bool IsHidden14 { get { return false; } }

		/// <summary>
		/// The record, its key, its query, the two record flags and the change flags under the names
		/// the file list panel (FileListPanel) uses: the stored flag is IsVisible, the cached flag
		/// UseLiveData.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem Data { get { return Entity; } set { Entity = value; } }
		/// <summary>
		/// Returns Name, so it follows that getter's path: a call from another thread blocks until
		/// the dispatcher has run it.
		/// </summary>
		public string Id { get { return Name; } }
		/// <summary>
		/// Source and EntitySet both read and replace the one weak reference behind
		/// EntityReference, so assigning either changes what the other returns.
		/// </summary>
		public FileListPanel.FilterBase Source { get { return EntityReference; } set { EntityReference = value; } }
		public FileListPanel.FilterBase EntitySet { get { return EntityReference; } set { EntityReference = value; } }
		/// <summary>
		/// With no record bound the getter reports true and the setter does nothing, as with
		/// IsVisible itself.
		/// </summary>
		public bool IsPersisted { get { return IsVisible; } set { IsVisible = value; } }
		/// <summary>
		/// Writing false makes the Name, Title, Subtitle, Description, Extra and Comment getters
		/// stop reading the record and return their dependency-property values instead.
		/// </summary>
		public bool IsCached { get { return UseLiveData; } set { UseLiveData = value; } }
		/// <summary>
		/// Reads the entity field directly rather than the Entity getter, so a released record is
		/// not looked up first: with no record it reports false and a write is dropped.
		/// </summary>
		public bool IsDeleted
		{
			get { return entity != null && ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entity).IsDeleted; }
			set { if (entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entity).IsDeleted = value; }
		}
		/// <summary>
		/// Setting true also raises the shared SuppressNotifications flag through IsDirty.
		/// </summary>
		public bool IsChanged { get { return IsDirty; } set { IsDirty = value; } }
		/// <summary>
		/// Static, so it reports and sets the flag shared by every item rather than this item's own
		/// dirty state; it is the only member here that can set SuppressNotifications back to
		/// false.
		/// </summary>
		public static bool HasChanges { get { return SuppressNotifications; } set { SuppressNotifications = value; } }
		public void UpdateRecord() { PushNameToEntity(); }

		/// <summary>
		/// Copies the value returned by the Name getter into the record. When UseLiveData is on and
		/// a record is bound, that getter already returns the record's name, so the same value is
		/// stored again; otherwise the dependency-property value is pushed. A bound record is
		/// required, since the field is dereferenced without a check.
		/// </summary>
		public void PushNameToEntity()
		{
			entity.Name = Name;
		}
		#region IsDirty
		private bool isDirty = false;
		/// <summary>
		/// Marking an item dirty raises the static SuppressNotifications flag for all items.
		/// Clearing dirty leaves the flag set, and so does BindRecord.
		/// </summary>
		public bool IsDirty { get { return isDirty; } set { isDirty = value; if (value) SuppressNotifications = true;} }
        /// <summary>
        /// Public and static, so it is shared by all FileItem13 instances and can be assigned from
        /// outside as well as through HasChanges. The Title, Subtitle, Description, Extra and
        /// Comment setters also assign it directly, after IsDirty has already raised it.
        /// </summary>
        public static bool SuppressNotifications = false;
		#endregion //IsDirty

		#region refresh control
		/// <summary>
		/// Reads and writes the record's IsHidden flag through the Entity getter, so a released
		/// record may be resolved first. With no record the getter reports true and the setter does
		/// nothing; Create turns it off on new records.
		/// </summary>
		public bool IsVisible
		{
			get { return Entity != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsHidden : true; }
			set { if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsHidden = value; }
		}
		/// <summary>
		/// Mapped onto the record's IsPinned flag and reports true with no record. Because of that
		/// default, an item without a record still takes the live branch in the text getters and
		/// tries to resolve its record from EntityReference before falling back to the dependency
		/// property.
		/// </summary>
		public bool UseLiveData
		{
			get { return Entity != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsPinned : true; }
			set { if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsPinned = value; }
		}
		#endregion //refresh control



		#region IsExpanded

		/// <summary>
		/// Plain UI state with default false; it does not touch the record.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(FileItem13),
		new UIPropertyMetadata(false)
		);
		public bool IsExpanded { get { return (bool)GetValue(IsExpandedProperty); } set { SetValue(IsExpandedProperty, value); } }
		#endregion //IsExpanded



		#region IsStale

		/// <summary>
		/// Backing property for IsStale. The IsStale getter never reads it and only its setter
		/// writes it, so bindings see the value last assigned through IsStale, not a change Commit
		/// makes on the record.
		/// </summary>
		public static readonly DependencyProperty IsStaleProperty = DependencyProperty.Register("IsStale", typeof(bool), typeof(FileItem13),
		new UIPropertyMetadata(false)
		);
		public bool IsStale
		{
			// Reads the record's flag through the field; with no record the cast yields null and
			// the member access throws, so a record must be bound.
			get { return ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entity).IsStale; }
			// Record first, then the dependency property, so a handler reacting to the property
			// change already finds the new value on the record.
			set {
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entity).IsStale = value;
			SetValue(IsStaleProperty, value); }
		}
		#endregion //IsStale


        /// <summary>
        /// One shared instance with an empty property name, reused for every PropertyChanging
        /// raise; an empty name is the usual signal that any property may change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// Set once in the constructor and used for both += and -= on the record's PropertyChanged,
        /// so the Entity setter detaches exactly the handler it attached.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;



		#region Entity

		/// <summary>
		/// The bound record. Members that must not trigger a lookup read this field directly;
		/// Entity, Record, IsVisible and UseLiveData go through the resolving getter.
		/// </summary>
		private GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem entity = null;
		/// <summary>
		/// True only while BindRecord clears the six text properties. ClearValue fires their
		/// callbacks, which read Entity; with this flag up the getter skips resolution, so those
		/// callbacks see no record and return early instead of binding one halfway through the
		/// clear.
		/// </summary>
		private bool clearing = false;
		/// <summary>
		/// Last name copied from the record, by BindRecord or by a Name change event. It outlives
		/// the record, because releasing it through the Entity setter leaves this field as it was,
		/// and it is the key handed to ResolveEntity when the record is looked up again.
		/// </summary>
		private string cachedName = null;
		#region IModel

		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Always passes the shared empty-name arguments, so listeners cannot tell which property
		/// is about to change.
		/// </summary>
		protected void RaisePropertyChanging()
		{ if (PropertyChanging != null) PropertyChanging(this, emptyChangingArgs); }
		/// <summary>
		/// Creates fresh PropertyChangedEventArgs on each call and passes this item as sender.
		/// </summary>
		protected void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#region delChanged
        /// <summary>
        /// Handler attached to the bound record. The sender is cast to RecordBase, so it has to be
        /// one. While the record's IsDeferred flag is up, the change started on this side, in a
        /// dependency-property callback or the Title getter, so the event is only forwarded;
        /// copying it back would start the same write again.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem changedItem = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem;
            if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)changedItem).IsDeferred)
            {
                // Forwarded with the record as sender, as on the copying path below; listeners get
                // the record, not this item.
                if (PropertyChanged != null) PropertyChanged(sender, e);
                return;
            }

            // Usual case: the change came from the record side and is first copied into the
            // matching dependency property.
            DispatchPropertyChanged(changedItem, e);
        }

        /// <summary>
        /// Runs the copy on the dispatcher thread: directly when already there, otherwise through a
        /// blocking Invoke at Background priority, so the raising thread waits until the copy and
        /// the re-raised event are done. Only the six text properties are copied; any other name is
        /// only raised again. The copy reads the entity field, not the item argument.
        /// </summary>
        protected void DispatchPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem item, PropertyChangedEventArgs e)
        {
            SendOrPostCallback callback = new SendOrPostCallback((v) =>
            {
                string propertyName = e.PropertyName;
                // A name change also refreshes cachedName, so a later lookup through
                // EntityReference uses the new name.
                if (propertyName == "Name")
                {
                    // The comparison skips the write when the property already holds the record's
                    // value. Name has no property callback, so this write never travels back to
                    // the record.
                    if ((string)this.GetValue(NameProperty) != entity.Name)
                    {
                        SetValue(NameProperty, entity.Name);
                        cachedName = entity.Name;
                    }

                }
                else if (propertyName == "Title")
                {
                    // Setting TitleProperty runs its callback; when the title is custom or the
                    // item is not live, the callback calls the Title setter, which finds the
                    // record already holding this value and leaves IsDirty alone, but still sets
                    // IsNameLocked.
                    if ((string)this.GetValue(TitleProperty) != entity.Title)
                    {
                        SetValue(TitleProperty, entity.Title);
                    }

                }
                else if (propertyName == "Subtitle")
                {
                    // The Subtitle callback raises IsDeferred and runs the setter; the record
                    // already holds this value, so the setter writes nothing and copying a record
                    // change never marks the item dirty. Description, Extra and Comment below
                    // behave the same way.
                    if ((string)this.GetValue(SubtitleProperty) != entity.Subtitle)
                    {
                        SetValue(SubtitleProperty, entity.Subtitle);
                    }

                }
                else if (propertyName == "Description")
                {
                    if ((string)this.GetValue(DescriptionProperty) != entity.Description)
                    {
                        SetValue(DescriptionProperty, entity.Description);
                    }

                }
                else if (propertyName == "Extra")
                {
                    if ((string)this.GetValue(ExtraProperty) != entity.Extra)
                    {
                        SetValue(ExtraProperty, entity.Extra);
                    }

                }
                else if (propertyName == "Comment")
                {
                    if ((string)this.GetValue(CommentProperty) != entity.Comment)
                    {
                        SetValue(CommentProperty, entity.Comment);
                    }

                };
                // Raised for every property name, copied or not, with the record passed as sender.
                if (PropertyChanged != null) PropertyChanged(item, e);
            });
            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(DispatcherPriority.Background, callback, null);
            else callback(null);
        }
        #endregion //delChanged
        #endregion //IModel
        #region constructors
        /// <summary>
        /// Both constructors need the delegate before any record is attached, which is why the
        /// record-taking constructor chains to this one.
        /// </summary>
        public FileItem13() { _delChanged = OnEntityPropertyChanged; }
        /// <summary>
        /// Goes through the Entity setter, so the record is subscribed and copied into the
        /// dependency properties; a record of the type not accepted in the current mode is ignored
        /// and the item starts without one.
        /// </summary>
        public FileItem13(GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem entity) : this() { Entity = entity; }
        #endregion //constructors
        public GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem Entity
        {
            get
            {
                // Lazy recovery: with the field empty, no clear running and a live FilterBase
                // behind EntityReference, the record is looked up by cachedName. Example: after
                // Entity is set to null, cachedName still holds the last name, so the next read
                // can bring the record back through the setter below.
                if (entity == null && !clearing && EntityReference != null)
                {
                    var resolved = EntityReference?.ResolveEntity(cachedName);
                    // A found record goes through the setter, which subscribes to it and runs
                    // BindRecord; a null result leaves the field empty and the getter returns
                    // null.
                    if (resolved != null) Entity = resolved;
                }
                return entity;
            }
            set
            {
                // Assigning the already bound record returns here, so the handler is never
                // attached twice to the same record.
                if (value == entity) return;
                // The handler is detached from the old record only when the new value will
                // actually replace it, that is null or a record of the accepted type; a rejected
                // value keeps both the field and the subscription.
                if (entity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord : value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8))) entity.PropertyChanged -= _delChanged;
                // Releasing does not call BindRecord, so the dependency properties and cachedName
                // keep the last record's values.
                if (value == null) entity = null;
                // The accepted record type depends on FileSystemSyncView.IsInitialized:
                // FileRecord8 before it, ApplicationRecord after it. Null releases entity; a value
                // of the other type leaves it as it was. HasCustomTitle, Save, Discard and the Ensure
                // methods cast by the same rule.
                if (!FileSystemSyncView.IsInitialized)
                {
                    if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8)
                    {
                        entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8;
                        // Attached before BindRecord, so the record is observed from the moment
                        // the copy starts.
                        if (entity != null) entity.PropertyChanged += _delChanged;
                        // BindRecord copies the values on the dispatcher thread and ends with
                        // IsDirty false.
                        BindRecord(entity);
                    }
                }
                else
                {
                    if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord)
                    {
                        entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord;
                        if (entity != null) entity.PropertyChanged += _delChanged;
                        // Same steps as the FileRecord8 branch, for the type accepted after
                        // initialisation.
                        BindRecord(entity);
                    }
                }
            }
        }
        /// <summary>
        /// With a record, copies its values into the dependency properties; with none, clears them.
        /// Both run on the dispatcher thread, synchronously through Invoke when called from another
        /// thread, and both work on the entity field that the Entity setter has already assigned.
        /// </summary>
        protected void BindRecord(GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem value)
        {
            if (entity != null)
            {
                SendOrPostCallback callback = new SendOrPostCallback((v) =>
                {
                    // Name is written unconditionally and has no callback, so this only updates
                    // the UI-side value and cachedName.
                    this.SetValue(NameProperty, entity.Name);
                    cachedName = entity.Name;
                    // Title is copied only for a custom title. The write fires the Title callback,
                    // which runs the Title setter because HasCustomTitle is true; the record
                    // already holds the value so nothing is marked dirty, but IsNameLocked becomes
                    // true and the Title getter stops refreshing the property from the record.
                    if (HasCustomTitle)
                    {
                        if ((string)this.GetValue(TitleProperty) != entity.Title)
                            this.SetValue(TitleProperty, entity.Title);
                    }

                    // Each write fires that property's callback, which raises IsDeferred and runs
                    // the setter, and the setter finds the record unchanged. An equal value raises
                    // no callback at all, since a dependency property reports only real changes.
                    this.SetValue(SubtitleProperty, entity.Subtitle);
                    this.SetValue(DescriptionProperty, entity.Description);
                    this.SetValue(ExtraProperty, entity.Extra);
                    this.SetValue(CommentProperty, entity.Comment);
                });
                if (!Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(DispatcherPriority.Background, callback, null);
                else callback(null);
            }
            else
            {
                SendOrPostCallback callback = new SendOrPostCallback((v) =>
                {
                    // The clearing flag keeps the Entity getter from resolving a record while
                    // these properties' callbacks run.
                    clearing = true; ClearValue(NameProperty); ClearValue(TitleProperty); ClearValue(SubtitleProperty); ClearValue(DescriptionProperty); ClearValue(ExtraProperty); ClearValue(CommentProperty); clearing = false;
                });
                if (!Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(DispatcherPriority.Background, callback, null);
                else callback(null);
            }
            // Setting IsDirty to false does not touch SuppressNotifications, because only the true
            // branch sets it. The flag is static and shared by every FileItem13, so it is left as is
            // because other items may have raised it.
            IsDirty = false;
        }
        #endregion //Entity
        #region Create
        public static FileItem13 Create()
        { return Create(false); }
        /// <summary>
        /// Non-detached: a new empty record of the type the current mode accepts, with IsVisible
        /// and UseLiveData turned off so the text getters serve the dependency-property values.
        /// Detached: no record, so those two flags read true. Either way the item starts dirty,
        /// which also raises the shared SuppressNotifications.
        /// </summary>
        public static FileItem13 Create(bool detached)
        {
            FileItem13 item = null;
            if (!detached)
            {
                if (!FileSystemSyncView.IsInitialized) item = new FileItem13(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8()); else item = new FileItem13(new GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord());
                // Set after the constructor, so BindRecord has already copied the new record's
                // values before these flags change.
                item.IsVisible = false;
                item.UseLiveData = false;
            }
            else item = new FileItem13();
            if (item != null)
            {

                // Overrides the IsDirty false that BindRecord left, so every created item counts
                // as changed.
                item.IsDirty = true;
            }
            return item;
        }
        #endregion //Create
        public void Reload()
        {
        }
        public void Detach()
        {
        }



        #region Name

		/// <summary>
		/// No property-changed callback, unlike the other five text properties, so a value set here
		/// is never written to the record.
		/// </summary>
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileItem13),
		new UIPropertyMetadata((object)null));

		/// <summary>
		/// The setter ignores its value; the name changes only through the record or by setting
		/// NameProperty directly.
		/// </summary>
		public string Name
		{
			// Runs on the dispatcher thread. When live, it recovers a released record the way the
			// Entity getter does and returns the record's name; otherwise, or when no record is
			// found, it returns the dependency-property value.
			get { var callback = new DispatcherOperationCallback((v) =>
				{
					if (UseLiveData)
					{
						if (entity == null && EntityReference != null)
						{
							var resolved = EntityReference?.ResolveEntity(cachedName);
							if (resolved != null) Entity = resolved;
						}
						if (entity != null)
							return entity.Name;
					}
				return (string)GetValue(NameProperty);
			});
				// From another thread the getter blocks on Dispatcher.Invoke and returns the
				// callback's result; on the dispatcher thread it calls the callback directly. The
				// other text getters use the same pattern.
				if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else return (string)callback(null);
             }
			set { }
		}
		#endregion //Name
		#region Title

		/// <summary>
		/// Callback for Title changes made on the dependency-property side. It raises the record's
		/// IsDeferred so the record's own change event is only forwarded, pushes the new value
		/// through the Title setter and lowers the flag again.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(FileItem13),
		new UIPropertyMetadata((object)null, new PropertyChangedCallback((obj, e) =>
		{
			FileItem13 item = obj as FileItem13;
			// Reads as (not custom and live) or no record, because && binds before ||; a live
			// record without a custom title is left to the getter, which refreshes the title from
			// the record.
			if (!item.HasCustomTitle && item.UseLiveData || item.Entity == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.Title = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		})));

		/// <summary>
		/// Three cases, on the dispatcher thread. Live, unlocked and with a record: the record's
		/// title is read under IsDeferred, copied into the property and returned. Live and locked:
		/// the record's title is returned without copying. Otherwise: the dependency-property
		/// value. It reads the entity field and does not resolve a released record.
		/// </summary>
		public string Title
		{
			get { var callback = new DispatcherOperationCallback((v) =>
				{
					if (UseLiveData && !IsNameLocked && entity != null)
					{
						((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entity).IsDeferred = true;
						var current = entity.Title;
						// Writing the property can fire the Title callback; with a custom title
						// the callback runs the setter, which locks the name, so for a live record
						// with HasCustomTitle true only the first read takes this branch and later
						// reads take the plain one below.
						SetValue(TitleProperty, current);
						((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entity).IsDeferred = false;
						return current;
					}
					else
						if (UseLiveData && entity != null)
							return entity.Title;
				return (string)GetValue(TitleProperty);
			});
				if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else return (string)callback(null);
             }
			// Runs on the dispatcher thread. The record is written, and the item marked dirty,
			// only when its title differs, so writing the same title back changes nothing on the
			// record. IsNameLocked is set on every call, even with no record or an unchanged
			// value.
			set {
					SendOrPostCallback update = new SendOrPostCallback((v) =>
					{
						if (entity != null && entity.Title != value)
						{
							entity.Title = value;
							IsDirty = true;
                            SuppressNotifications = true;
						}
						// From here on the Title getter returns the record title without copying
						// it into the property.
						IsNameLocked = true;
					});
					if (!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(DispatcherPriority.Background, update, value);
					else update(value);}
		}
		/// <summary>
		/// Within this class it is only ever set to true, by the Title setter.
		/// </summary>
		public bool IsNameLocked { get { return isNameLocked; } set { isNameLocked = value; } }
		private bool isNameLocked = false;
		/// <summary>
		/// Reads and writes the flag on the record through the entity field; with no record the
		/// getter reports false and the setter does nothing.
		/// </summary>
		public bool HasCustomTitle
		{
			get {
			if (FileSystemSyncView.IsInitialized)
				return entity != null ? (entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord).HasCustomTitle : false;
			else
				return entity != null ? (entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).HasCustomTitle : false;
			 }
			set {if (entity != null)
					{
						if (FileSystemSyncView.IsInitialized)
							(entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord).HasCustomTitle = value;
						else
							(entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).HasCustomTitle = value;
					} }
		}
        #endregion //Title
        #region Subtitle

		/// <summary>
		/// Unlike Title, this callback pushes every change into the record whenever one is bound,
		/// live or not; IsDeferred keeps the record's echo from being copied back.
		/// </summary>
		public static readonly DependencyProperty SubtitleProperty = DependencyProperty.Register("Subtitle", typeof(string), typeof(FileItem13),
		new UIPropertyMetadata((object)null, new PropertyChangedCallback((obj, e) =>
		{
			FileItem13 item = obj as FileItem13;
			if (item.Entity == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.Subtitle = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		})));

		/// <summary>
		/// Same lookup as the Name getter: a live item may resolve its record and then returns the
		/// record's subtitle; otherwise the dependency-property value.
		/// </summary>
		public string Subtitle
		{
			get { var callback = new DispatcherOperationCallback((v) =>
				{
					if (UseLiveData)
					{
						if (entity == null && EntityReference != null)
						{
							var resolved = EntityReference?.ResolveEntity(cachedName);
							if (resolved != null) Entity = resolved;
						}
						if (entity != null)
							return entity.Subtitle;
					}
				return (string)GetValue(SubtitleProperty);
			});
				if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else return (string)callback(null);
             }
			// Writes the record and marks dirty only when the value differs; with no record the
			// value is dropped. The setter does not write the dependency property; that property
			// changes only if the record raises a change event that is copied back.
			set {
					SendOrPostCallback update = new SendOrPostCallback((v) =>
					{
						if (entity != null && entity.Subtitle != value)
						{
							entity.Subtitle = value;
							IsDirty = true;
                            SuppressNotifications = true;
						}
					});
					if (!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(DispatcherPriority.Background, update, value);
					else update(value);}
		}
        #endregion //Subtitle
        #region Description

		/// <summary>
		/// Same callback as Subtitle: with a record bound, the new value goes to the record under
		/// IsDeferred.
		/// </summary>
		public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(FileItem13),
		new UIPropertyMetadata((object)null, new PropertyChangedCallback((obj, e) =>
		{
			FileItem13 item = obj as FileItem13;
			if (item.Entity == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.Description = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		})));

		/// <summary>
		/// Same live lookup as Subtitle, returning the record's description.
		/// </summary>
		public string Description
		{
			get { var callback = new DispatcherOperationCallback((v) =>
				{
					if (UseLiveData)
					{
						if (entity == null && EntityReference != null)
						{
							var resolved = EntityReference?.ResolveEntity(cachedName);
							if (resolved != null) Entity = resolved;
						}
						if (entity != null)
							return entity.Description;
					}
				return (string)GetValue(DescriptionProperty);
			});
				if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else return (string)callback(null);
             }
			// Same rule as the Subtitle setter: record written and item marked dirty only on a
			// real difference.
			set {
					SendOrPostCallback update = new SendOrPostCallback((v) =>
					{
						if (entity != null && entity.Description != value)
						{
							entity.Description = value;
							IsDirty = true;
                            SuppressNotifications = true;
						}
					});
					if (!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(DispatcherPriority.Background, update, value);
					else update(value);}
		}
        #endregion //Description
        #region Extra

		/// <summary>
		/// Same callback as Subtitle, for Extra.
		/// </summary>
		public static readonly DependencyProperty ExtraProperty = DependencyProperty.Register("Extra", typeof(string), typeof(FileItem13),
		new UIPropertyMetadata((object)null, new PropertyChangedCallback((obj, e) =>
		{
			FileItem13 item = obj as FileItem13;
			if (item.Entity == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.Extra = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		})));

		/// <summary>
		/// Same live lookup as Subtitle, returning the record's extra text.
		/// </summary>
		public string Extra
		{
			get { var callback = new DispatcherOperationCallback((v) =>
				{
					if (UseLiveData)
					{
						if (entity == null && EntityReference != null)
						{
							var resolved = EntityReference?.ResolveEntity(cachedName);
							if (resolved != null) Entity = resolved;
						}
						if (entity != null)
							return entity.Extra;
					}
				return (string)GetValue(ExtraProperty);
			});
				if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else return (string)callback(null);
             }
			// Same rule as the Subtitle setter, for Extra.
			set {
					SendOrPostCallback update = new SendOrPostCallback((v) =>
					{
						if (entity != null && entity.Extra != value)
						{
							entity.Extra = value;
							IsDirty = true;
                            SuppressNotifications = true;
						}
					});
					if (!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(DispatcherPriority.Background, update, value);
					else update(value);}
		}
        #endregion //Extra
        #region Comment

		/// <summary>
		/// Same callback as Subtitle, for Comment.
		/// </summary>
		public static readonly DependencyProperty CommentProperty = DependencyProperty.Register("Comment", typeof(string), typeof(FileItem13),
		new UIPropertyMetadata((object)null, new PropertyChangedCallback((obj, e) =>
		{
			FileItem13 item = obj as FileItem13;
			if (item.Entity == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.Comment = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		})));

		/// <summary>
		/// Same live lookup as Subtitle, returning the record's comment.
		/// </summary>
		public string Comment
		{
			get { var callback = new DispatcherOperationCallback((v) =>
				{
					if (UseLiveData)
					{
						if (entity == null && EntityReference != null)
						{
							var resolved = EntityReference?.ResolveEntity(cachedName);
							if (resolved != null) Entity = resolved;
						}
						if (entity != null)
							return entity.Comment;
					}
				return (string)GetValue(CommentProperty);
			});
				if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else return (string)callback(null);
             }
			// Same rule as the Subtitle setter, for Comment.
			set {
					SendOrPostCallback update = new SendOrPostCallback((v) =>
					{
						if (entity != null && entity.Comment != value)
						{
							entity.Comment = value;
							IsDirty = true;
                            SuppressNotifications = true;
						}
					});
					if (!this.Dispatcher.CheckAccess())
						this.Dispatcher.Invoke(DispatcherPriority.Background, update, value);
					else update(value);}
		}

		#endregion //Comment
		#region ChildNode

		/// <summary>
		/// The cached node is reused until its Record3 reports stale; then, or when nothing is
		/// cached, it is fetched again with FileSystemSyncView.FileSink.FindItem2 by the current
		/// Name and cached. Reading Name may block on the dispatcher.
		/// </summary>
		public StoreItem ChildNode
		{ get { return childNode != null && !childNode.Record3.IsStale ? childNode : (childNode = FileSystemSyncView.FileSink.FindItem2(Name)); }
			// Before initialisation the node's Record3 is also stored on the FileRecord8 record
			// through an as cast to DirectoryRecord2, which gives null for any other type; after
			// initialisation only the cache changes.
			set { if (!FileSystemSyncView.IsInitialized) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ChildNode = value.Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2;
					childNode = value; }
		}
        private StoreItem childNode = null;
		#region Children
		/// <summary>
		/// ChildNode first, then ExtraChildren. ExtraChildren returns null, so the array holds
		/// ChildNode alone; Union would also drop any entry equal to one already present.
		/// </summary>
		public IDocumentEntity[] Children
		{ get { return ExtraChildren == null || ExtraChildren.Length == 0 ? new IDocumentEntity[] { ChildNode } : new IDocumentEntity[] { ChildNode }.Union(ExtraChildren).ToArray(); } }
		#endregion //Children
		#endregion //ChildNode
		#region Save and discard
		/// <summary>
		/// Null kinds means all seven collections. For each selected kind the cached collection is
		/// dropped, so the next read or Ensure builds a fresh one, and before initialisation the
		/// record's matching Loaded flag is cleared. Example: passing only RecordKind.Value21
		/// resets only the data handlers.
		/// </summary>
		public void Save(RecordKind[] kinds = null)
		{
			if (kinds == null || kinds.Contains(RecordKind.Value19))
			{ audioHandlers = null;
				if (!FileSystemSyncView.IsInitialized)
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).AudioHandlersLoaded = false;}
			if (kinds == null || kinds.Contains(RecordKind.Value21))
			{ dataHandlers = null;
				if (!FileSystemSyncView.IsInitialized)
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).DataHandlersLoaded = false;}
			if (kinds == null || kinds.Contains(RecordKind.Value22))
			{ imageHandlers = null;
				if (!FileSystemSyncView.IsInitialized)
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ImageHandlersLoaded = false;}
			if (kinds == null || kinds.Contains(RecordKind.Value23))
			{ videoHandlers = null;
				if (!FileSystemSyncView.IsInitialized)
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).VideoHandlersLoaded = false;}
			if (kinds == null || kinds.Contains(RecordKind.Value25))
			{ webUrlHandlers = null;
				if (!FileSystemSyncView.IsInitialized)
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).WebUrlHandlersLoaded = false;}
			if (kinds == null || kinds.Contains(RecordKind.Value29))
			{ executableHandlers = null;
				if (!FileSystemSyncView.IsInitialized)
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ExecutableHandlersLoaded = false;}
			if (kinds == null || kinds.Contains(RecordKind.Value33))
			{ libraryHandlers = null;
				if (!FileSystemSyncView.IsInitialized)
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).LibraryHandlersLoaded = false;}
		}
		/// <summary>
		/// Drops all seven cached collections. Before initialisation it also clears the record's
		/// Loaded flags and empties the record's own lists, so unlike Save the loaded items are
		/// gone from the record too; in that mode a FileRecord8 record must be bound.
		/// </summary>
		public void Discard()
		{
			audioHandlers = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).AudioHandlersLoaded = false;
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).AudioHandlers.Clear();
			}
			dataHandlers = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).DataHandlersLoaded = false;
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).DataHandlers.Clear();
			}
			imageHandlers = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ImageHandlersLoaded = false;
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ImageHandlers.Clear();
			}
			videoHandlers = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).VideoHandlersLoaded = false;
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).VideoHandlers.Clear();
			}
			webUrlHandlers = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).WebUrlHandlersLoaded = false;
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).WebUrlHandlers.Clear();
			}
			executableHandlers = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ExecutableHandlersLoaded = false;
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ExecutableHandlers.Clear();
			}
			libraryHandlers = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).LibraryHandlersLoaded = false;
				(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).LibraryHandlers.Clear();
			}
		}
		#endregion //Save and discard

		/// <summary>
		/// One field shared by all seven loaders: each BeginLoad call overwrites it, and every
		/// EndLoad marshals to whichever dispatcher was stored last.
		/// </summary>
		Dispatcher loadDispatcher = null;
		#region AudioHandlers
		/// <summary>
		/// Built on first read through EnsureAudioHandlers. The setter only acts on null, which
		/// drops the cache; any other value is ignored.
		/// </summary>
		public ColumnSorting AudioHandlers { get { if (audioHandlers == null) EnsureAudioHandlers(); return audioHandlers; } set { if (value == null) audioHandlers = null; } }
		private ColumnSorting audioHandlers = null;
		/// <summary>
		/// Takes pageSpan from Page.Filter.MinPageSpan and pageSize from
		/// Page.Filter.CurrentPageIndex when a page filter exists, otherwise the fixed values 20
		/// and 50; it never asks for a refresh.
		/// </summary>
		public void EnsureAudioHandlers() { if (Page != null && Page.Filter != null) EnsureAudioHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false); else EnsureAudioHandlers(20, 50, false); }
		/// <summary>
		/// Returns at once when a collection exists and no refresh is asked. Otherwise it creates
		/// one if needed, sets PageIndex and PageWindow together to pageSpan only when PageIndex
		/// differs, and sets CurrentPageIndex to pageSize. Example: a new collection with (20, 50,
		/// false) ends with PageIndex 20, PageWindow 20 and CurrentPageIndex 50 when PageIndex was
		/// not already 20. Before initialisation a refresh clears the record's AudioHandlersLoaded
		/// flag and ItemSet is pointed at the record's list; after initialisation no item source is
		/// assigned.
		/// </summary>
		public void EnsureAudioHandlers(int pageSpan, int pageSize, bool Refresh)
		{
			if (!Refresh && audioHandlers != null) return;
			if (audioHandlers == null) audioHandlers = new ColumnSorting();
			if(audioHandlers.PageIndex !=  pageSpan)
			{
				audioHandlers.PageIndex = pageSpan;
				audioHandlers.PageWindow = pageSpan;
			}
			if (audioHandlers.CurrentPageIndex != pageSize) audioHandlers.CurrentPageIndex = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if(Refresh)	(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).AudioHandlersLoaded = false;
				audioHandlers.ItemSet = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).AudioHandlers;
			}
		}
		public IAsyncResult BeginLoadAudioHandlers(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (Page != null && Page.Filter != null)
				return BeginLoadAudioHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadAudioHandlers(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// Fast path: a cached collection without refresh completes synchronously, calling the
		/// callback with a CompletedAsyncResult that carries state and returning null, so callers
		/// must rely on the callback rather than the returned IAsyncResult. Otherwise the
		/// dispatcher is stored for EndLoadAudioHandlers and the load runs on a thread-pool thread
		/// through Delegate.BeginInvoke.
		/// </summary>
		public IAsyncResult BeginLoadAudioHandlers(int pageSpan, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && audioHandlers != null)
			{
				if (callback != null)
				{
					var result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback(result);
				}
				return null;
			}
			loadDispatcher = dispatcher;
			bool audioHandlersSkipped = false;
			var load = new Action(delegate()
				{
					// The flag is lowered before the lock is taken. It can be true inside the lock
					// only if an EndLoadAudioHandlers call from an earlier load ran in between;
					// the load then completes at once with a CompletedAsyncResult instead of
					// building a new collection.
					audioLoadCompleted = false;
					lock (this)
					{
						if (audioLoadCompleted)
						{
							var result = new CompletedAsyncResult();
							result.AsyncState = state;
							// Marks this run as finished, so the BeginInvoke completion below does
							// not call EndLoadAudioHandlers a second time.
							audioHandlersSkipped = true;
							EndLoadAudioHandlers(result, callback);
							return;
						}
						// The collection is created on the dispatcher's thread, blocking this
						// worker until it exists; its paging values and item source are then set
						// from the worker thread while the lock on this item is held.
						dispatcher.Invoke(new Action(() => audioHandlers = new ColumnSorting()));
						if (audioHandlers.PageIndex != pageSpan)
						{
							audioHandlers.PageIndex = pageSpan;
							audioHandlers.PageWindow = pageSpan;
						}
						if (audioHandlers.CurrentPageIndex != pageSize) audioHandlers.CurrentPageIndex = pageSize;
						if (!FileSystemSyncView.IsInitialized)
						{
							if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).AudioHandlersLoaded = false;
							audioHandlers.ItemSet = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).AudioHandlers;
						}
					} } );
			// The completion callback runs after the action has returned, so it sees the skipped
			// flag the action set and calls EndLoadAudioHandlers only for a run that built the
			// collection.
			return load.BeginInvoke((ar) => { if (!audioHandlersSkipped) EndLoadAudioHandlers(ar, callback); }, state);
		}
		/// <summary>
		/// Set by EndLoadAudioHandlers and lowered at the start of each load.
		/// </summary>
		bool audioLoadCompleted = false;
		/// <summary>
		/// Marks the load finished, then re-enters itself on the stored dispatcher through a
		/// blocking Invoke when called from another thread, so Reload and the caller's callback
		/// always run on that thread. loadDispatcher must have been set by a BeginLoad call first.
		/// </summary>
		public void EndLoadAudioHandlers(IAsyncResult result, AsyncCallback callback)
		{
			audioLoadCompleted = true;
			if (!loadDispatcher.CheckAccess())
			{ loadDispatcher.Invoke(new AsyncInvoker(EndLoadAudioHandlers), result, callback); return; }
			audioHandlers.Reload();
			if (callback != null) callback(result);
		}

		#endregion //AudioHandlers
		#region DataHandlers
		/// <summary>
		/// Same lazy pattern as AudioHandlers, over an ItemFilter; only null is accepted by the
		/// setter.
		/// </summary>
		public ItemFilter DataHandlers
		{
			get { if (dataHandlers == null) EnsureDataHandlers(); return dataHandlers; }
			set { if (value == null) dataHandlers = null; }
		}
		private ItemFilter dataHandlers = null;
		public void EnsureDataHandlers() { if (Page != null && Page.Filter != null) EnsureDataHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false); else EnsureDataHandlers(20, 50, false); }
		/// <summary>
		/// Same steps as EnsureAudioHandlers; before initialisation ItemSet is bound to the
		/// record's DataHandlers list.
		/// </summary>
		public void EnsureDataHandlers(int pageSpan, int pageSize, bool Refresh)
		{
			if (!Refresh && dataHandlers != null) return;
			if (dataHandlers == null) dataHandlers = new ItemFilter();
			if(dataHandlers.PageIndex !=  pageSpan)
			{
				dataHandlers.PageIndex = pageSpan;
				dataHandlers.PageWindow = pageSpan;
			}
			if (dataHandlers.CurrentPageIndex != pageSize) dataHandlers.CurrentPageIndex = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if(Refresh)	(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).DataHandlersLoaded = false;
				dataHandlers.ItemSet = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).DataHandlers;
			}
		}
		public IAsyncResult BeginLoadDataHandlers(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (Page != null && Page.Filter != null)
				return BeginLoadDataHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadDataHandlers(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// Same flow as BeginLoadAudioHandlers, with dataLoadCompleted and dataHandlersSkipped as
		/// its flags and a new ItemFilter built on the dispatcher thread.
		/// </summary>
		public IAsyncResult BeginLoadDataHandlers(int pageSpan, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && dataHandlers != null)
			{
				if (callback != null)
				{
					var result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback(result);
				}
				return null;
			}
			loadDispatcher = dispatcher;
			bool dataHandlersSkipped = false;
			var load = new Action(delegate()
				{
					dataLoadCompleted = false;
					lock (this)
					{
						if (dataLoadCompleted)
						{
							var result = new CompletedAsyncResult();
							result.AsyncState = state;
							dataHandlersSkipped = true;
							EndLoadDataHandlers(result, callback);
							return;
						}
						dispatcher.Invoke(new Action(() => dataHandlers = new ItemFilter()));
						if (dataHandlers.PageIndex != pageSpan)
						{
							dataHandlers.PageIndex = pageSpan;
							dataHandlers.PageWindow = pageSpan;
						}
						if (dataHandlers.CurrentPageIndex != pageSize) dataHandlers.CurrentPageIndex = pageSize;
						if (!FileSystemSyncView.IsInitialized)
						{
							if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).DataHandlersLoaded = false;
							dataHandlers.ItemSet = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).DataHandlers;
						}
					} } );
			return load.BeginInvoke((ar) => { if (!dataHandlersSkipped) EndLoadDataHandlers(ar, callback); }, state);
		}
		bool dataLoadCompleted = false;
		/// <summary>
		/// Same as EndLoadAudioHandlers: Reload and the callback run on the stored dispatcher
		/// thread.
		/// </summary>
		public void EndLoadDataHandlers(IAsyncResult result, AsyncCallback callback)
		{
			dataLoadCompleted = true;
			if (!loadDispatcher.CheckAccess())
			{ loadDispatcher.Invoke(new AsyncInvoker(EndLoadDataHandlers), result, callback); return; }
			dataHandlers.Reload();
			if (callback != null) callback(result);
		}

		#endregion //DataHandlers
		#region ImageHandlers
		/// <summary>
		/// Same lazy pattern, over a PagedFileView2.
		/// </summary>
		public PagedFileView2 ImageHandlers
		{
			get { if (imageHandlers == null) EnsureImageHandlers(); return imageHandlers; }
			set { if (value == null) imageHandlers = null; }
		}
		private PagedFileView2 imageHandlers = null;
		public void EnsureImageHandlers() { if (Page != null && Page.Filter != null) EnsureImageHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false); else EnsureImageHandlers(20, 50, false); }
		/// <summary>
		/// Same steps as EnsureAudioHandlers, but pageSpan goes to PageIndex and PrefetchPages, and
		/// the record's ImageHandlers list is bound through AppRowSource.
		/// </summary>
		public void EnsureImageHandlers(int pageSpan, int pageSize, bool Refresh)
		{
			if (!Refresh && imageHandlers != null) return;
			if (imageHandlers == null) imageHandlers = new PagedFileView2();
			if(imageHandlers.PageIndex !=  pageSpan)
			{
				imageHandlers.PageIndex = pageSpan;
				imageHandlers.PrefetchPages = pageSpan;
			}
			if (imageHandlers.CurrentPageIndex != pageSize) imageHandlers.CurrentPageIndex = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if(Refresh)	(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ImageHandlersLoaded = false;
				imageHandlers.AppRowSource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ImageHandlers;
			}
		}
		public IAsyncResult BeginLoadImageHandlers(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (Page != null && Page.Filter != null)
				return BeginLoadImageHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadImageHandlers(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// Same flow as BeginLoadAudioHandlers, with the image flags and a PagedFileView2 built on
		/// the dispatcher thread.
		/// </summary>
		public IAsyncResult BeginLoadImageHandlers(int pageSpan, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && imageHandlers != null)
			{
				if (callback != null)
				{
					var result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback(result);
				}
				return null;
			}
			loadDispatcher = dispatcher;
			bool imageHandlersSkipped = false;
			var load = new Action(delegate()
				{
					imageLoadCompleted = false;
					lock (this)
					{
						if (imageLoadCompleted)
						{
							var result = new CompletedAsyncResult();
							result.AsyncState = state;
							imageHandlersSkipped = true;
							EndLoadImageHandlers(result, callback);
							return;
						}
						dispatcher.Invoke(new Action(() => imageHandlers = new PagedFileView2()));
						if (imageHandlers.PageIndex != pageSpan)
						{
							imageHandlers.PageIndex = pageSpan;
							imageHandlers.PrefetchPages = pageSpan;
						}
						if (imageHandlers.CurrentPageIndex != pageSize) imageHandlers.CurrentPageIndex = pageSize;
						if (!FileSystemSyncView.IsInitialized)
						{
							if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ImageHandlersLoaded = false;
							imageHandlers.AppRowSource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ImageHandlers;
						}
					} } );
			return load.BeginInvoke((ar) => { if (!imageHandlersSkipped) EndLoadImageHandlers(ar, callback); }, state);
		}
		bool imageLoadCompleted = false;
		/// <summary>
		/// Same marshalling as the other EndLoad methods, ending in Reload.
		/// </summary>
		public void EndLoadImageHandlers(IAsyncResult result, AsyncCallback callback)
		{
			imageLoadCompleted = true;
			if (!loadDispatcher.CheckAccess())
			{ loadDispatcher.Invoke(new AsyncInvoker(EndLoadImageHandlers), result, callback); return; }
			imageHandlers.Reload();
			if (callback != null) callback(result);
		}

		#endregion //ImageHandlers
		#region VideoHandlers
		/// <summary>
		/// Same lazy pattern, over a FileSystemQuery.
		/// </summary>
		public FileSystemQuery VideoHandlers
		{
			get { if (videoHandlers == null) EnsureVideoHandlers(); return videoHandlers; }
			set { if (value == null) videoHandlers = null; }
		}
		private FileSystemQuery videoHandlers = null;
		public void EnsureVideoHandlers() { if (Page != null && Page.Filter != null) EnsureVideoHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false); else EnsureVideoHandlers(20, 50, false); }
		/// <summary>
		/// Here pageSpan is compared against and written to MinimumPages and MaximumPages instead
		/// of PageIndex; CurrentPageIndex still takes pageSize, and CustomSource is bound to the
		/// record's VideoHandlers.
		/// </summary>
		public void EnsureVideoHandlers(int pageSpan, int pageSize, bool Refresh)
		{
			if (!Refresh && videoHandlers != null) return;
			if (videoHandlers == null) videoHandlers = new FileSystemQuery();
			if(videoHandlers.MinimumPages !=  pageSpan)
			{
				videoHandlers.MinimumPages = pageSpan;
				videoHandlers.MaximumPages = pageSpan;
			}
			if (videoHandlers.CurrentPageIndex != pageSize) videoHandlers.CurrentPageIndex = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if(Refresh)	(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).VideoHandlersLoaded = false;
				videoHandlers.CustomSource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).VideoHandlers;
			}
		}
		public IAsyncResult BeginLoadVideoHandlers(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (Page != null && Page.Filter != null)
				return BeginLoadVideoHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadVideoHandlers(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// Same flow as BeginLoadAudioHandlers, using the MinimumPages and MaximumPages mapping of
		/// EnsureVideoHandlers.
		/// </summary>
		public IAsyncResult BeginLoadVideoHandlers(int pageSpan, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && videoHandlers != null)
			{
				if (callback != null)
				{
					var result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback(result);
				}
				return null;
			}
			loadDispatcher = dispatcher;
			bool videoHandlersSkipped = false;
			var load = new Action(delegate()
				{
					videoLoadCompleted = false;
					lock (this)
					{
						if (videoLoadCompleted)
						{
							var result = new CompletedAsyncResult();
							result.AsyncState = state;
							videoHandlersSkipped = true;
							EndLoadVideoHandlers(result, callback);
							return;
						}
						dispatcher.Invoke(new Action(() => videoHandlers = new FileSystemQuery()));
						if (videoHandlers.MinimumPages != pageSpan)
						{
							videoHandlers.MinimumPages = pageSpan;
							videoHandlers.MaximumPages = pageSpan;
						}
						if (videoHandlers.CurrentPageIndex != pageSize) videoHandlers.CurrentPageIndex = pageSize;
						if (!FileSystemSyncView.IsInitialized)
						{
							if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).VideoHandlersLoaded = false;
							videoHandlers.CustomSource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).VideoHandlers;
						}
					} } );
			return load.BeginInvoke((ar) => { if (!videoHandlersSkipped) EndLoadVideoHandlers(ar, callback); }, state);
		}
		bool videoLoadCompleted = false;
		/// <summary>
		/// Same marshalling as the other EndLoad methods, ending in Reload.
		/// </summary>
		public void EndLoadVideoHandlers(IAsyncResult result, AsyncCallback callback)
		{
			videoLoadCompleted = true;
			if (!loadDispatcher.CheckAccess())
			{ loadDispatcher.Invoke(new AsyncInvoker(EndLoadVideoHandlers), result, callback); return; }
			videoHandlers.Reload();
			if (callback != null) callback(result);
		}

		#endregion //VideoHandlers
		#region WebUrlHandlers
		/// <summary>
		/// Same lazy pattern, over a FileListQueryHost.
		/// </summary>
		public FileListQueryHost WebUrlHandlers
		{
			get { if (webUrlHandlers == null) EnsureWebUrlHandlers(); return webUrlHandlers; }
			set { if (value == null) webUrlHandlers = null; }
		}
		private FileListQueryHost webUrlHandlers = null;
		public void EnsureWebUrlHandlers() { if (Page != null && Page.Filter != null) EnsureWebUrlHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false); else EnsureWebUrlHandlers(20, 50, false); }
		/// <summary>
		/// pageSpan drives CurrentPage and PageJumpSize, pageSize drives CurrentPageIndex, and
		/// SecondaryRecords takes the record's WebUrlHandlers. With the fallback values a new host
		/// gets CurrentPage 20, PageJumpSize 20 and CurrentPageIndex 50 when CurrentPage was not
		/// already 20.
		/// </summary>
		public void EnsureWebUrlHandlers(int pageSpan, int pageSize, bool Refresh)
		{
			if (!Refresh && webUrlHandlers != null) return;
			if (webUrlHandlers == null) webUrlHandlers = new FileListQueryHost();
			if(webUrlHandlers.CurrentPage !=  pageSpan)
			{
				webUrlHandlers.CurrentPage = pageSpan;
				webUrlHandlers.PageJumpSize = pageSpan;
			}
			if (webUrlHandlers.CurrentPageIndex != pageSize) webUrlHandlers.CurrentPageIndex = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if(Refresh)	(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).WebUrlHandlersLoaded = false;
				webUrlHandlers.SecondaryRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).WebUrlHandlers;
			}
		}
		public IAsyncResult BeginLoadWebUrlHandlers(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (Page != null && Page.Filter != null)
				return BeginLoadWebUrlHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadWebUrlHandlers(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// Same flow as BeginLoadAudioHandlers, using the CurrentPage and PageJumpSize mapping.
		/// </summary>
		public IAsyncResult BeginLoadWebUrlHandlers(int pageSpan, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && webUrlHandlers != null)
			{
				if (callback != null)
				{
					var result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback(result);
				}
				return null;
			}
			loadDispatcher = dispatcher;
			bool webUrlHandlersSkipped = false;
			var load = new Action(delegate()
				{
					webUrlLoadCompleted = false;
					lock (this)
					{
						if (webUrlLoadCompleted)
						{
							var result = new CompletedAsyncResult();
							result.AsyncState = state;
							webUrlHandlersSkipped = true;
							EndLoadWebUrlHandlers(result, callback);
							return;
						}
						dispatcher.Invoke(new Action(() => webUrlHandlers = new FileListQueryHost()));
						if (webUrlHandlers.CurrentPage != pageSpan)
						{
							webUrlHandlers.CurrentPage = pageSpan;
							webUrlHandlers.PageJumpSize = pageSpan;
						}
						if (webUrlHandlers.CurrentPageIndex != pageSize) webUrlHandlers.CurrentPageIndex = pageSize;
						if (!FileSystemSyncView.IsInitialized)
						{
							if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).WebUrlHandlersLoaded = false;
							webUrlHandlers.SecondaryRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).WebUrlHandlers;
						}
					} } );
			return load.BeginInvoke((ar) => { if (!webUrlHandlersSkipped) EndLoadWebUrlHandlers(ar, callback); }, state);
		}
		bool webUrlLoadCompleted = false;
		public void EndLoadWebUrlHandlers(IAsyncResult result, AsyncCallback callback)
		{
			webUrlLoadCompleted = true;
			if (!loadDispatcher.CheckAccess())
			{ loadDispatcher.Invoke(new AsyncInvoker(EndLoadWebUrlHandlers), result, callback); return; }
			webUrlHandlers.Reload();
			if (callback != null) callback(result);
		}

		#endregion //WebUrlHandlers
		#region ExecutableHandlers
		/// <summary>
		/// Same lazy pattern, over an ItemStatus.
		/// </summary>
		public ItemStatus ExecutableHandlers
		{
			get { if (executableHandlers == null) EnsureExecutableHandlers(); return executableHandlers; }
			set { if (value == null) executableHandlers = null; }
		}
		private ItemStatus executableHandlers = null;
		public void EnsureExecutableHandlers() { if (Page != null && Page.Filter != null) EnsureExecutableHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false); else EnsureExecutableHandlers(20, 50, false); }
		/// <summary>
		/// pageSpan drives PageWindow and PageStep, pageSize drives CurrentPageIndex, and the
		/// record's ExecutableHandlers list goes to CurrentRecords.
		/// </summary>
		public void EnsureExecutableHandlers(int pageSpan, int pageSize, bool Refresh)
		{
			if (!Refresh && executableHandlers != null) return;
			if (executableHandlers == null) executableHandlers = new ItemStatus();
			if(executableHandlers.PageWindow !=  pageSpan)
			{
				executableHandlers.PageWindow = pageSpan;
				executableHandlers.PageStep = pageSpan;
			}
			if (executableHandlers.CurrentPageIndex != pageSize) executableHandlers.CurrentPageIndex = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if(Refresh)	(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ExecutableHandlersLoaded = false;
				executableHandlers.CurrentRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ExecutableHandlers;
			}
		}
		public IAsyncResult BeginLoadExecutableHandlers(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (Page != null && Page.Filter != null)
				return BeginLoadExecutableHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadExecutableHandlers(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// Same flow as BeginLoadAudioHandlers, using the PageWindow and PageStep mapping.
		/// </summary>
		public IAsyncResult BeginLoadExecutableHandlers(int pageSpan, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && executableHandlers != null)
			{
				if (callback != null)
				{
					var result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback(result);
				}
				return null;
			}
			loadDispatcher = dispatcher;
			bool executableHandlersSkipped = false;
			var load = new Action(delegate()
				{
					executableLoadCompleted = false;
					lock (this)
					{
						if (executableLoadCompleted)
						{
							var result = new CompletedAsyncResult();
							result.AsyncState = state;
							executableHandlersSkipped = true;
							EndLoadExecutableHandlers(result, callback);
							return;
						}
						dispatcher.Invoke(new Action(() => executableHandlers = new ItemStatus()));
						if (executableHandlers.PageWindow != pageSpan)
						{
							executableHandlers.PageWindow = pageSpan;
							executableHandlers.PageStep = pageSpan;
						}
						if (executableHandlers.CurrentPageIndex != pageSize) executableHandlers.CurrentPageIndex = pageSize;
						if (!FileSystemSyncView.IsInitialized)
						{
							if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ExecutableHandlersLoaded = false;
							executableHandlers.CurrentRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).ExecutableHandlers;
						}
					} } );
			return load.BeginInvoke((ar) => { if (!executableHandlersSkipped) EndLoadExecutableHandlers(ar, callback); }, state);
		}
		bool executableLoadCompleted = false;
		public void EndLoadExecutableHandlers(IAsyncResult result, AsyncCallback callback)
		{
			executableLoadCompleted = true;
			if (!loadDispatcher.CheckAccess())
			{ loadDispatcher.Invoke(new AsyncInvoker(EndLoadExecutableHandlers), result, callback); return; }
			executableHandlers.Reload();
			if (callback != null) callback(result);
		}

		#endregion //ExecutableHandlers
		#region LibraryHandlers
		/// <summary>
		/// Same lazy pattern, over a ChainHost.
		/// </summary>
		public ChainHost LibraryHandlers
		{
			get { if (libraryHandlers == null) EnsureLibraryHandlers(); return libraryHandlers; }
			set { if (value == null) libraryHandlers = null; }
		}
		private ChainHost libraryHandlers = null;
		public void EnsureLibraryHandlers() { if (Page != null && Page.Filter != null) EnsureLibraryHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false); else EnsureLibraryHandlers(20, 50, false); }
		/// <summary>
		/// The mapping differs from the other six: pageSpan goes to CurrentPageIndex and PageSpan,
		/// pageSize to PageSize. With the fallback values a new ChainHost gets CurrentPageIndex 20,
		/// PageSpan 20 and PageSize 50 when those were not already set. FileItems takes the
		/// record's LibraryHandlers list.
		/// </summary>
		public void EnsureLibraryHandlers(int pageSpan, int pageSize, bool Refresh)
		{
			if (!Refresh && libraryHandlers != null) return;
			if (libraryHandlers == null) libraryHandlers = new ChainHost();
			if(libraryHandlers.CurrentPageIndex !=  pageSpan)
			{
				libraryHandlers.CurrentPageIndex = pageSpan;
				libraryHandlers.PageSpan = pageSpan;
			}
			if (libraryHandlers.PageSize != pageSize) libraryHandlers.PageSize = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if(Refresh)	(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).LibraryHandlersLoaded = false;
				libraryHandlers.FileItems = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).LibraryHandlers;
			}
		}
		public IAsyncResult BeginLoadLibraryHandlers(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (Page != null && Page.Filter != null)
				return BeginLoadLibraryHandlers(Page.Filter.MinPageSpan, Page.Filter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadLibraryHandlers(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// Same flow as BeginLoadAudioHandlers, using the ChainHost mapping of
		/// EnsureLibraryHandlers.
		/// </summary>
		public IAsyncResult BeginLoadLibraryHandlers(int pageSpan, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && libraryHandlers != null)
			{
				if (callback != null)
				{
					var result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback(result);
				}
				return null;
			}
			loadDispatcher = dispatcher;
			bool libraryHandlersSkipped = false;
			var load = new Action(delegate()
				{
					libraryLoadCompleted = false;
					lock (this)
					{
						if (libraryLoadCompleted)
						{
							var result = new CompletedAsyncResult();
							result.AsyncState = state;
							libraryHandlersSkipped = true;
							EndLoadLibraryHandlers(result, callback);
							return;
						}
						dispatcher.Invoke(new Action(() => libraryHandlers = new ChainHost()));
						if (libraryHandlers.CurrentPageIndex != pageSpan)
						{
							libraryHandlers.CurrentPageIndex = pageSpan;
							libraryHandlers.PageSpan = pageSpan;
						}
						if (libraryHandlers.PageSize != pageSize) libraryHandlers.PageSize = pageSize;
						if (!FileSystemSyncView.IsInitialized)
						{
							if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).LibraryHandlersLoaded = false;
							libraryHandlers.FileItems = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8).LibraryHandlers;
						}
					} } );
			return load.BeginInvoke((ar) => { if (!libraryHandlersSkipped) EndLoadLibraryHandlers(ar, callback); }, state);
		}
		bool libraryLoadCompleted = false;
		/// <summary>
		/// Ends with UpdateNodeView instead of Reload; the flag and the marshalling are the same as
		/// in the other EndLoad methods.
		/// </summary>
		public void EndLoadLibraryHandlers(IAsyncResult result, AsyncCallback callback)
		{
			libraryLoadCompleted = true;
			if (!loadDispatcher.CheckAccess())
			{ loadDispatcher.Invoke(new AsyncInvoker(EndLoadLibraryHandlers), result, callback); return; }
			libraryHandlers.UpdateNodeView();
			if (callback != null) callback(result);
		}

		#endregion //LibraryHandlers
		#region PartsFor
		/// <summary>
		/// Returns null, which Children treats as having no extra children.
		/// </summary>
		protected IDocumentEntity[] ExtraChildren { get { return null; } }

		#region Siblings
		public bool IsReadOnly2 { get { return true; } }
		/// <summary>
		/// Reading each of the seven properties builds its collection through Ensure if it is not
		/// cached yet. The result lists the documents of each collection in a fixed order: audio,
		/// data, image, video, web URL, executable, library.
		/// </summary>
		public IDocumentEntity[] Siblings
		{
			get
			{
				var documents = new IPagedDocument[]
				{
				AudioHandlers,
				DataHandlers,
				ImageHandlers,
				VideoHandlers,
				WebUrlHandlers,
				ExecutableHandlers,
				LibraryHandlers
				};
				var result = new List<IDocumentEntity>();
				foreach (var document in documents)
				{
					result.AddRange(document.GetDocuments());
				}
				return result.ToArray();
			}
		}
		#endregion //Siblings
		#endregion //PartsFor

		#region FileStoreOps
		/// <summary>
		/// Built once by the Filters getter and kept until null is assigned.
		/// </summary>
		private PageHost[] filters = null;
		/// <summary>
		/// Seven hosts, one per handler kind, each taken from FileSystemSyncView.ViewFactory when
		/// one is set and otherwise created directly. EntityKind and ContentKind get the same kind,
		/// IsEditable is off, and Identifier holds the set name used as a case label in Select,
		/// Search, Resolve and the other switch methods.
		/// </summary>
		public PageHost[] Filters
		{ get
			{ if (filters == null)
				{
					var list = new List<PageHost>();
					var host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
					host.EntityKind = RecordKind.Value19;
					host.ContentKind = RecordKind.Value19;
					host.Identifier = "FileCustomAudioHandlers"; host.IsEditable = false;
					list.Add(host);
					host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
					host.EntityKind = RecordKind.Value21;
					host.ContentKind = RecordKind.Value21;
					host.Identifier = "FileCustomDataHandlers"; host.IsEditable = false;
					list.Add(host);
					host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
					host.EntityKind = RecordKind.Value22;
					host.ContentKind = RecordKind.Value22;
					host.Identifier = "FileCustomImageHandlers"; host.IsEditable = false;
					list.Add(host);
					host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
					host.EntityKind = RecordKind.Value23;
					host.ContentKind = RecordKind.Value23;
					host.Identifier = "FileCustomVideoHandlers"; host.IsEditable = false;
					list.Add(host);
					host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
					host.EntityKind = RecordKind.Value25;
					host.ContentKind = RecordKind.Value25;
					host.Identifier = "FileCustomWebUrlHandlers"; host.IsEditable = false;
					list.Add(host);
					host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
					host.EntityKind = RecordKind.Value29;
					host.ContentKind = RecordKind.Value29;
					host.Identifier = "FileExecutableHandlers"; host.IsEditable = false;
					list.Add(host);
					host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
					host.EntityKind = RecordKind.Value33;
					host.ContentKind = RecordKind.Value33;
					host.Identifier = "FileLibraryHandlers"; host.IsEditable = false;
					list.Add(host);
					filters = list.ToArray();
				}
				return filters; }
			// Only null is acted on, forcing the next read to rebuild the seven hosts.
			set { if (value == null) filters = null; }
		}

		#region Select
		/// <summary>
		/// Synchronous fetch for one set name. With a page set, it subscribes the page filter,
		/// drops the cached collection on Refresh so Ensure rebuilds it with the host's PageIndex
		/// as page span and CurrentPageIndex as page size, points the host at the collection, reads
		/// its documents and unsubscribes. An unknown name returns an empty array without
		/// subscribing. The host is read before its null check, so a host is required, and
		/// Page.Filter must be set whenever Page is.
		/// </summary>
		public IDocumentEntity[] Select(PageHost host, string setName, bool Refresh)
		{
			switch (setName)
			{
			case "FileCustomAudioHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						audioHandlers = null;
					// Example: host.PageIndex 3 and CurrentPageIndex 1 with Refresh true give a
					// new ColumnSorting with PageIndex 3 and CurrentPageIndex 1.
					EnsureAudioHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = AudioHandlers;

					var items = AudioHandlers.GetDocuments();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return items;
				}
			case "FileCustomDataHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						dataHandlers = null;
					EnsureDataHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = DataHandlers;

					var items = DataHandlers.GetDocuments();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return items;
				}
			case "FileCustomImageHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						imageHandlers = null;
					EnsureImageHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = ImageHandlers;

					var items = ImageHandlers.GetDocuments();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return items;
				}
			case "FileCustomVideoHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						videoHandlers = null;
					EnsureVideoHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = VideoHandlers;

					var items = VideoHandlers.GetDocuments();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return items;
				}
			case "FileCustomWebUrlHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						webUrlHandlers = null;
					EnsureWebUrlHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = WebUrlHandlers;

					var items = WebUrlHandlers.GetDocuments();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return items;
				}
			case "FileExecutableHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						executableHandlers = null;
					EnsureExecutableHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = ExecutableHandlers;

					var items = ExecutableHandlers.GetDocuments();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return items;
				}
			case "FileLibraryHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						libraryHandlers = null;
					EnsureLibraryHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = LibraryHandlers;

					// The library collection is read with TakeItems rather than GetDocuments.
					var items = LibraryHandlers.TakeItems();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return items;
				}
			}
			return new IDocumentEntity[] { };
		}
		#endregion //Select

		#region BeginSelect
		/// <summary>
		/// Asynchronous counterpart of Select: it subscribes the page filter, drops the cache on
		/// Refresh and starts the background load, but leaves the subscription open; Collect and
		/// Lookup close it without opening one. On the fast path the callback runs before this
		/// returns and the return value is null, and an unknown name also returns null rather than
		/// an empty array.
		/// </summary>
		public IAsyncResult BeginSelect(PageHost host, string setName, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			switch (setName)
			{
			case "FileCustomAudioHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						audioHandlers = null;
					return BeginLoadAudioHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomDataHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						dataHandlers = null;
					return BeginLoadDataHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomImageHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						imageHandlers = null;
					return BeginLoadImageHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomVideoHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						videoHandlers = null;
					return BeginLoadVideoHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomWebUrlHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						webUrlHandlers = null;
					return BeginLoadWebUrlHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileExecutableHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						executableHandlers = null;
					return BeginLoadExecutableHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileLibraryHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						libraryHandlers = null;
					return BeginLoadLibraryHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		#endregion //BeginSelect

		#region Collect
		/// <summary>
		/// Reads a collection without subscribing: the property getter builds it with the page
		/// defaults if it is missing, the host is pointed at it, its documents are read and the
		/// page filter is unsubscribed.
		/// </summary>
		public IDocumentEntity[] Collect(PageHost host, string setName, bool Refresh)
		{
			switch (setName)
			{
			case "FileCustomAudioHandlers":
				{
                if (host != null)
                host.Source = AudioHandlers;

                var items = AudioHandlers.GetDocuments();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return items;
				}
			case "FileCustomDataHandlers":
				{
                if (host != null)
                host.Source = DataHandlers;

                var items = DataHandlers.GetDocuments();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return items;
				}
			case "FileCustomImageHandlers":
				{
                if (host != null)
                host.Source = ImageHandlers;

                var items = ImageHandlers.GetDocuments();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return items;
				}
			case "FileCustomVideoHandlers":
				{
                if (host != null)
                host.Source = VideoHandlers;

                var items = VideoHandlers.GetDocuments();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return items;
				}
			case "FileCustomWebUrlHandlers":
				{
                if (host != null)
                host.Source = WebUrlHandlers;

                var items = WebUrlHandlers.GetDocuments();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return items;
				}
			case "FileExecutableHandlers":
				{
                if (host != null)
                host.Source = ExecutableHandlers;

                var items = ExecutableHandlers.GetDocuments();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return items;
				}
			case "FileLibraryHandlers":
				{
                if (host != null)
                host.Source = LibraryHandlers;

                // TakeItems again for the library collection, as in Select.
                var items = LibraryHandlers.TakeItems();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return items;
				}
			}
			return new IDocumentEntity[] { };
		}
		#endregion //Collect

		#region Search
		/// <summary>
		/// Same steps and preconditions as Select, but returns the collection's page sources from
		/// GetAllPages, or GetPages for the library collection, instead of its documents.
		/// </summary>
		public IPageSource[] Search(PageHost host, string setName, bool Refresh)
		{
			switch (setName)
			{
			case "FileCustomAudioHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						audioHandlers = null;
					EnsureAudioHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = AudioHandlers;

					var pages = AudioHandlers.GetAllPages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileCustomDataHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						dataHandlers = null;
					EnsureDataHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = DataHandlers;

					var pages = DataHandlers.GetAllPages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileCustomImageHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						imageHandlers = null;
					EnsureImageHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = ImageHandlers;

					var pages = ImageHandlers.GetAllPages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileCustomVideoHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						videoHandlers = null;
					EnsureVideoHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = VideoHandlers;

					var pages = VideoHandlers.GetAllPages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileCustomWebUrlHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						webUrlHandlers = null;
					EnsureWebUrlHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = WebUrlHandlers;

					var pages = WebUrlHandlers.GetAllPages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileExecutableHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						executableHandlers = null;
					EnsureExecutableHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = ExecutableHandlers;

					var pages = ExecutableHandlers.GetAllPages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileLibraryHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						libraryHandlers = null;
					EnsureLibraryHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = LibraryHandlers;

					var pages = LibraryHandlers.GetPages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			}
			return new IPageSource[] { };
		}
		#endregion //Search

		#region BeginSearch
		/// <summary>
		/// Starts the same load as BeginSelect for each set name and leaves the page filter
		/// subscribed in the same way.
		/// </summary>
		public IAsyncResult BeginSearch(PageHost host, string setName, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			switch (setName)
			{
			case "FileCustomAudioHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						audioHandlers = null;
					return BeginLoadAudioHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomDataHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						dataHandlers = null;
					return BeginLoadDataHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomImageHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						imageHandlers = null;
					return BeginLoadImageHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomVideoHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						videoHandlers = null;
					return BeginLoadVideoHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomWebUrlHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						webUrlHandlers = null;
					return BeginLoadWebUrlHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileExecutableHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						executableHandlers = null;
					return BeginLoadExecutableHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileLibraryHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						libraryHandlers = null;
					return BeginLoadLibraryHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		#endregion //BeginSearch

		#region Lookup
		/// <summary>
		/// Page-source counterpart of Collect: no subscription, the host is pointed at the
		/// collection, GetAllPages or GetPages for the library is read, then the page filter is
		/// unsubscribed.
		/// </summary>
		public IPageSource[] Lookup(PageHost host, string setName, bool Refresh)
		{
			switch (setName)
			{
			case "FileCustomAudioHandlers":
				{
                if (host != null)
                host.Source = AudioHandlers;

                var pages = AudioHandlers.GetAllPages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileCustomDataHandlers":
				{
                if (host != null)
                host.Source = DataHandlers;

                var pages = DataHandlers.GetAllPages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileCustomImageHandlers":
				{
                if (host != null)
                host.Source = ImageHandlers;

                var pages = ImageHandlers.GetAllPages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileCustomVideoHandlers":
				{
                if (host != null)
                host.Source = VideoHandlers;

                var pages = VideoHandlers.GetAllPages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileCustomWebUrlHandlers":
				{
                if (host != null)
                host.Source = WebUrlHandlers;

                var pages = WebUrlHandlers.GetAllPages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileExecutableHandlers":
				{
                if (host != null)
                host.Source = ExecutableHandlers;

                var pages = ExecutableHandlers.GetAllPages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileLibraryHandlers":
				{
                if (host != null)
                host.Source = LibraryHandlers;

                var pages = LibraryHandlers.GetPages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			}
			return new IPageSource[] { };
		}
		#endregion //Lookup

		#region Resolve
		/// <summary>
		/// Same steps as Search, but each kind has its own page selection: GetActivePages for audio
		/// and data, GetVisiblePages for image, web URL and executable, GetPendingPages for video
		/// and GetFilteredPages for the library.
		/// </summary>
		public IPageSource[] Resolve(PageHost host, string setName, bool Refresh)
		{
			switch (setName)
			{
			case "FileCustomAudioHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						audioHandlers = null;
					EnsureAudioHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = AudioHandlers;

					var pages = AudioHandlers.GetActivePages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileCustomDataHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						dataHandlers = null;
					EnsureDataHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = DataHandlers;

					var pages = DataHandlers.GetActivePages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileCustomImageHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						imageHandlers = null;
					EnsureImageHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = ImageHandlers;

					var pages = ImageHandlers.GetVisiblePages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileCustomVideoHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						videoHandlers = null;
					EnsureVideoHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = VideoHandlers;

					var pages = VideoHandlers.GetPendingPages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileCustomWebUrlHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						webUrlHandlers = null;
					EnsureWebUrlHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = WebUrlHandlers;

					var pages = WebUrlHandlers.GetVisiblePages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileExecutableHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						executableHandlers = null;
					EnsureExecutableHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = ExecutableHandlers;

					var pages = ExecutableHandlers.GetVisiblePages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			case "FileLibraryHandlers":
				{
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						libraryHandlers = null;
					EnsureLibraryHandlers(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.Source = LibraryHandlers;

					var pages = LibraryHandlers.GetFilteredPages();
					if (Page != null)
						Page.Filter.UnsubscribeFromContext();
					return pages;
				}
			}
			return new IPageSource[] { };
		}
		#endregion //Resolve

		#region BeginResolve
		/// <summary>
		/// Starts the same loads as BeginSelect and BeginSearch for each set name.
		/// </summary>
		public IAsyncResult BeginResolve(PageHost host, string setName, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			switch (setName)
			{
			case "FileCustomAudioHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						audioHandlers = null;
					return BeginLoadAudioHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomDataHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						dataHandlers = null;
					return BeginLoadDataHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomImageHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						imageHandlers = null;
					return BeginLoadImageHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomVideoHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						videoHandlers = null;
					return BeginLoadVideoHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileCustomWebUrlHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						webUrlHandlers = null;
					return BeginLoadWebUrlHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileExecutableHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						executableHandlers = null;
					return BeginLoadExecutableHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			case "FileLibraryHandlers":
					if (Page != null)
						Page.Filter.SubscribeToContext();

					if (Refresh)
						libraryHandlers = null;
					return BeginLoadLibraryHandlers(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		#endregion //BeginResolve

		#region Find
		/// <summary>
		/// Counterpart of Resolve that does not subscribe, with the same page selection per kind,
		/// and unsubscribes the page filter at the end.
		/// </summary>
		public IPageSource[] Find(PageHost host, string setName, bool Refresh)
		{
			switch (setName)
			{
			case "FileCustomAudioHandlers":
				{
                if (host != null)
                host.Source = AudioHandlers;

                var pages = AudioHandlers.GetActivePages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileCustomDataHandlers":
				{
                if (host != null)
                host.Source = DataHandlers;

                var pages = DataHandlers.GetActivePages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileCustomImageHandlers":
				{
                if (host != null)
                host.Source = ImageHandlers;

                var pages = ImageHandlers.GetVisiblePages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileCustomVideoHandlers":
				{
                if (host != null)
                host.Source = VideoHandlers;

                var pages = VideoHandlers.GetPendingPages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileCustomWebUrlHandlers":
				{
                if (host != null)
                host.Source = WebUrlHandlers;

                var pages = WebUrlHandlers.GetVisiblePages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileExecutableHandlers":
				{
                if (host != null)
                host.Source = ExecutableHandlers;

                var pages = ExecutableHandlers.GetVisiblePages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			case "FileLibraryHandlers":
				{
                if (host != null)
                host.Source = LibraryHandlers;

                var pages = LibraryHandlers.GetFilteredPages();

                if (Page != null)
                Page.Filter.UnsubscribeFromContext();
                return pages;
				}
			}
			return new IPageSource[] { };
		}
		#endregion //Find

		#region FindByName
		/// <summary>
		/// For each set name, shifts the collection's window when its CanUndo flag, or CanGoNext
		/// for the library, allows it, passing the collection's own current page value as the
		/// amount, and lists its pages on success. It returns an empty array when the flag is off,
		/// null when the shift reports failure, and an empty array for an unknown name. Each
		/// property read builds its collection if needed.
		/// </summary>
		public IPageSource[] FindByName(string setName)
		{
			// Starts true, so a collection that cannot shift still yields an empty array rather
			// than null.
			bool succeeded = true;
			List<IPageSource> pages;
			switch (setName)
			{
			case "FileCustomAudioHandlers":
				pages = new List<IPageSource>();
				if (AudioHandlers.CanUndo)
				{
					// The amount is the collection's own PageIndex: with PageIndex 20 the call is
					// ShiftWindowLocked(20, out succeeded). FindByPath passes the negated value.
					AudioHandlers.ShiftWindowLocked(AudioHandlers.PageIndex, out succeeded);
					if (succeeded)
						foreach (FileListModel item in AudioHandlers.ActivePages)
						{
							// The foreach casts each ActivePages entry to FileListModel, so an
							// entry of another type throws InvalidCastException; the entry is then
							// stored as its IPageSource.
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileCustomDataHandlers":
				pages = new List<IPageSource>();
				if (DataHandlers.CanUndo)
				{
					DataHandlers.ShiftWindowLocked(DataHandlers.PageIndex, out succeeded);
					if (succeeded)
						foreach (SortableItemList17 item in DataHandlers.ActivePages)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileCustomImageHandlers":
				pages = new List<IPageSource>();
				if (ImageHandlers.CanUndo)
				{
					// Image shifts with ShiftPagesLocked by its PageIndex and lists
					// SecondaryGroups.
					ImageHandlers.ShiftPagesLocked(ImageHandlers.PageIndex, out succeeded);
					if (succeeded)
						foreach (ItemCollectionModel item in ImageHandlers.SecondaryGroups)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileCustomVideoHandlers":
				pages = new List<IPageSource>();
				if (VideoHandlers.CanUndo)
				{
					// Video uses the synchronized shift with MinimumPages as the amount and lists
					// PendingPages.
					VideoHandlers.ShiftWindowSynchronized(VideoHandlers.MinimumPages, out succeeded);
					if (succeeded)
						foreach (SortableItemSource item in VideoHandlers.PendingPages)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileCustomWebUrlHandlers":
				pages = new List<IPageSource>();
				if (WebUrlHandlers.CanUndo)
				{
					// Web URL scrolls by CurrentPage with the synchronized call and lists
					// SecondaryItems.
					WebUrlHandlers.ScrollPagesSynchronized(WebUrlHandlers.CurrentPage, out succeeded);
					if (succeeded)
						foreach (SortableItemList14 item in WebUrlHandlers.SecondaryItems)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileExecutableHandlers":
				pages = new List<IPageSource>();
				if (ExecutableHandlers.CanUndo)
				{
					// Executable shifts by PageWindow and lists VisiblePages.
					ExecutableHandlers.ShiftWindowLocked(ExecutableHandlers.PageWindow, out succeeded);
					if (succeeded)
						foreach (SortedItemList item in ExecutableHandlers.VisiblePages)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileLibraryHandlers":
				pages = new List<IPageSource>();
				if (LibraryHandlers.CanGoNext)
				{
					// Library is gated by CanGoNext, moves by CurrentPageIndex with
					// MovePagesLocked and lists FilteredPages.
					LibraryHandlers.MovePagesLocked(LibraryHandlers.CurrentPageIndex, out succeeded);
					if (succeeded)
						foreach (ItemListModel2 item in LibraryHandlers.FilteredPages)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			}
			return new IPageSource[] { };
		}
		#endregion //FindByName

		#region FindByPath
		/// <summary>
		/// Mirror of FindByName: gated by CanRedo, or CanGoPrevious for the library, and passing
		/// the negated page value, so the same collection state shifts the other way. Empty, null
		/// and unknown-name results follow the same rules.
		/// </summary>
		public IPageSource[] FindByPath(string setName)
		{
			bool succeeded = true;
			List<IPageSource> pages;
			switch (setName)
			{
			case "FileCustomAudioHandlers":
				pages = new List<IPageSource>();
				if (AudioHandlers.CanRedo)
				{
					// Example: PageIndex 20 gives ShiftWindowLocked(-20, out succeeded).
					AudioHandlers.ShiftWindowLocked(-AudioHandlers.PageIndex, out succeeded);
					if (succeeded)
						foreach (FileListModel item in AudioHandlers.ActivePages)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileCustomDataHandlers":
				pages = new List<IPageSource>();
				if (DataHandlers.CanRedo)
				{
					DataHandlers.ShiftWindowLocked(-DataHandlers.PageIndex, out succeeded);
					if (succeeded)
						foreach (SortableItemList17 item in DataHandlers.ActivePages)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileCustomImageHandlers":
				pages = new List<IPageSource>();
				if (ImageHandlers.CanRedo)
				{
					ImageHandlers.ShiftPagesLocked(-ImageHandlers.PageIndex, out succeeded);
					if (succeeded)
						foreach (ItemCollectionModel item in ImageHandlers.SecondaryGroups)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileCustomVideoHandlers":
				pages = new List<IPageSource>();
				if (VideoHandlers.CanRedo)
				{
					VideoHandlers.ShiftWindowSynchronized(-VideoHandlers.MinimumPages, out succeeded);
					if (succeeded)
						foreach (SortableItemSource item in VideoHandlers.PendingPages)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileCustomWebUrlHandlers":
				pages = new List<IPageSource>();
				if (WebUrlHandlers.CanRedo)
				{
					WebUrlHandlers.ScrollPagesSynchronized(-WebUrlHandlers.CurrentPage, out succeeded);
					if (succeeded)
						foreach (SortableItemList14 item in WebUrlHandlers.SecondaryItems)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileExecutableHandlers":
				pages = new List<IPageSource>();
				if (ExecutableHandlers.CanRedo)
				{
					ExecutableHandlers.ShiftWindowLocked(-ExecutableHandlers.PageWindow, out succeeded);
					if (succeeded)
						foreach (SortedItemList item in ExecutableHandlers.VisiblePages)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			case "FileLibraryHandlers":
				pages = new List<IPageSource>();
				if (LibraryHandlers.CanGoPrevious)
				{
					// Library moves by the negated CurrentPageIndex.
					LibraryHandlers.MovePagesLocked(-LibraryHandlers.CurrentPageIndex, out succeeded);
					if (succeeded)
						foreach (ItemListModel2 item in LibraryHandlers.FilteredPages)
						{
							IPageSource source = item;
							pages.Add(source);
						}
				}
				return succeeded ? pages.ToArray() : null;
			}
			return new IPageSource[] { };
		}
		#endregion //FindByPath
		#endregion //FileStoreOps

		/// <summary>
		/// Sets the record's IsStale through the Entity getter, which may resolve a released record
		/// first; with no record the cast yields null and the write throws. IsStaleProperty is not
		/// touched, so the IsStale getter, which reads the record, reports true while bindings on
		/// the dependency property keep the old value.
		/// </summary>
		public void Commit()
		{
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsStale = true;
		}
	}
}
