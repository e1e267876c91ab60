using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The UIElement that wraps an access role record.
	/// </summary>
	public partial class FileEntry9 : DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		#region Core Functions

		public FileEntry9()
		{
			// The handler is created once so that the same delegate instance can be unsubscribed
			// in the Record4 setter. A new delegate would not be removed from the old record.
			_delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
		}

		public FileEntry9(StorageContext record) : this()
		{
			Record4 = record;
		}

		/// <summary>
		/// Returns the identifier of this entity type
		/// </summary>
		public string Identifier
		{
			get
			{
				return (string)GetValue(IdentifierPropertyKey.DependencyProperty);
			}
		}

		/// <summary>
		/// Returns the display text of this object
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string DisplayName
		{
			get
			{
				return FormatDisplayName(true);
			}
		}

		private string FormatDisplayName(bool full)
		{
			// A null RoleId shows as empty. For example, " R1 " gives "RoleID = R1".
			return string.Format("RoleID = {0}", this.RoleId?.Trim());
		}

		/// <summary>
		/// Stores if this item is hidden
		/// </summary>
		public bool IsHidden
		{
			get
			{
				return this.isHidden;
			}
			set
			{
				this.isHidden = value;
			}
		}

		/// <summary>
		/// Parameters that this entity object must maintain.
		/// </summary>
		public List<WeakReference> Observers
		{
			get
			{
				return this.observerList;
			}

			set
			{
			}
		}

		private List<WeakReference> observerList = new List<WeakReference>();

		/// <summary>
		/// Returns the underlying record
		/// </summary>
		public RecordBase Record
		{
			get
			{
				return this.Record4 as RecordBase;
			}
		}

		/// <summary>
		/// Returns or sets the weak reference to the container.
		/// </summary>
		private WeakReference loaderReference = null;

		/// <summary>
		/// Returns the query source object that created this entity.
		/// </summary>
		public PagedRecordView.QuerySourceBase Loader
		{
			get
			{
				// Once the query source has been collected, this returns null.
				return this.loaderReference == null ? null : this.loaderReference.Target as PagedRecordView.QuerySourceBase;
			}

			set
			{
				this.loaderReference = new WeakReference(value);
			}
		}

		/// <summary>
		/// The record, its query source and the shared change flag under the names the role pages
		/// (PagedRecordView) use for them.
		/// </summary>
		public StorageContext Entity
		{
			get { return this.Record4; }
			set { this.Record4 = value; }
		}

		public PagedRecordView.QuerySourceBase QuerySource
		{
			get { return this.Loader; }
			set { this.Loader = value; }
		}

		public static bool HasChanges
		{
			get { return HasPendingChanges; }
			set { HasPendingChanges = value; }
		}

		/// <summary>
		/// The record's pinned and deleted flags, by which the role pages choose their items.
		/// </summary>
		public bool IsPinned
		{
			get { return this.Record4 != null && ((RecordBase)this.Record4).IsPinned; }
			set { if (this.Record4 != null) ((RecordBase)this.Record4).IsPinned = value; }
		}

		public bool IsDeleted
		{
			get { return this.Record4 != null && ((RecordBase)this.Record4).IsDeleted; }
			set { if (this.Record4 != null) ((RecordBase)this.Record4).IsDeleted = value; }
		}

		/// <summary>
		/// Returns a string representation of this business object
		/// </summary>
		/// <returns>The string representation</returns>
		public override string ToString()
		{
			return DisplayName;
		}

		/// <summary>
		/// Container meta data
		/// </summary>
		public IPagedDocument Document
		{
			get
			{
				// Without a bound page there is no document.
				return (this.Page != null ? this.Page.ViewState : null);
			}
		}

		private FilterableItemList page = null;

		/// <summary>
		/// Returns or sets the binding Page
		/// </summary>
		public FilterableItemList Page
		{
			get
			{
				return this.page;
			}

			set
			{
				this.page = value;
			}
		}

		/// <summary>
		/// Stores a custom visibility enumeration
		/// </summary>
		public ContentMode CurrentAccessMode
		{
			get
			{
				return (ContentMode)GetValue(CurrentAccessModeProperty);
			}

			set
			{
				SetValue(CurrentAccessModeProperty, value);
			}
		}

		/// <summary>
		/// Stores if this item can be deleted
		/// </summary>
		public bool CanDelete
		{
			get
			{
				return false;
			}
		}

		public void CopyValuesToEntity()
		{
			// The getters may return the record's own values when it is database-backed.
			this.entity.RoleId = this.RoleId;
			this.entity.RoleName = this.RoleName;
		}

		/// <summary>
		/// Returns an automatic instance
		/// </summary>
		public static FileEntry9 Create()
		{
			return Create(false);
		}

		/// <summary>
		/// Returns an automatic instance
		/// </summary>
		public static FileEntry9 Create(bool withoutRecord)
		{
			FileEntry9 created = null;

			if (withoutRecord == false)
				{
					// The record type is chosen with the same IsInitialized test the Record4
					// setter uses. Otherwise the setter would ignore the new record.
					created = new FileEntry9(FileSystemSyncView.IsInitialized == false ? new LegacyAccessRoleRecord() : new AccessRoleRecord());
					// A new record is not yet stored, so it is flagged as not readable and not
					// database-backed. The value getters then read the dependency properties
					// instead of the record.
					created.CanRead = false;
					created.IsDbBacked = false;
				}
				else
				{
					created = new FileEntry9();
				}

			if ((created != null))
				{
					// Marking the new instance as modified also raises the static
					// HasPendingChanges flag.
					created.IsModified = true;
				}

			return created;
		}

		public void Touch()
		{

		}

		public void Detach()
		{

		}

		/// <summary>
		/// Marks the underlying record for reload
		/// </summary>
		public void Commit()
		{
			((RecordBase)this.Record4).IsReloadRequired = true;
		}
		#endregion

		#region Setting Loading And Saving Stuff

		/// <summary>
		/// Do not set this value
		/// </summary>
		public static bool HasPendingChanges = false;

		/// <summary>
		/// Stores if the system has change information
		/// </summary>
		public bool IsModified
		{
			get
			{
				return this.isModified;
			}

			// Setting true raises the shared flag, but setting false never clears it.
			set
			{
				this.isModified = value;

				if (value == true)
					{
						HasPendingChanges = true;
					}
			}

		}

		private bool isModified = false;

		public bool CanRead
		{
			get
			{
				// With no record, CanRead and IsDbBacked both report true. Reading Record4 may
				// trigger a reload by key.
				return this.Record4 != null ? ((RecordBase)this.Record4).CanRead : true;
			}

			set
			{
				if (this.Record4 != null) ((RecordBase)this.Record4).CanRead = value;
			}
		}

		public bool IsDbBacked
		{
			get
			{
				return this.Record4 != null ? ((RecordBase)this.Record4).IsDbBacked : true;
			}

			set
			{
				if (this.Record4 != null) ((RecordBase)this.Record4).IsDbBacked = value;
			}
		}

		public bool IsSelected
		{
			get
			{
				return (bool)GetValue(IsSelectedProperty);
			}

			set
			{
				SetValue(IsSelectedProperty, value);
			}
		}

		public bool IsReloadRequired
		{
			get
			{
				// This requires an attached record, unlike CanRead and IsDbBacked.
				return ((RecordBase)this.entity).IsReloadRequired;
			}

			set
			{
				((RecordBase)this.entity).IsReloadRequired = value;
				// The flag is written to the record and mirrored into the dependency property for
				// binding.
				SetValue(IsReloadRequiredProperty, value);
			}
		}

		private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;

		private LinkNode roleSet = null;

		private StorageContext entity = null;

		private bool isClearing = false;

		private string key = null;

		/// <summary>
		/// Returns/sets the underlying record
		/// </summary>
		public StorageContext Record4
		{
			get
			{
				// If the record has been dropped, it is fetched again through Loader using the
				// stored key. This needs Loader to still be set and alive, because the query
				// source is held only by a weak reference.
				if ((this.entity == null && this.isClearing == false))
					{
						StorageContext loaded = this.Loader?.FindByKey(this.key);

						if ((loaded != null)) this.Record4 = loaded;
					}

				return this.entity;

			}

			set
			{
				// Assigning the current record again returns early, so the handler is not
				// subscribed twice and the values are not synced again.
				if (value == this.entity)
					return;

				// The previous record is unsubscribed first, so its later changes no longer reach
				// this wrapper.
				if (this.entity != null) this.entity.PropertyChanged -= this._delChanged;
				this.entity = null;

				// Only the record type that matches FileSystemSyncView.IsInitialized is accepted.
				// A record of the other type, or null, is not stored and the values are cleared.
				if (FileSystemSyncView.IsInitialized == false)
				{
					if (value is LegacyAccessRoleRecord)
					{
						this.entity = value as LegacyAccessRoleRecord;
						if (this.entity != null) this.entity.PropertyChanged += this._delChanged;
						SyncFromEntity(entity);
					}
				}
				else
				{
					if (value is AccessRoleRecord)
					{
						this.entity = value as AccessRoleRecord;
						if (this.entity != null) this.entity.PropertyChanged += this._delChanged;
						SyncFromEntity(entity);
					}
				}
				if (this.entity == null) SyncFromEntity(null);
			}
		}

		/// <summary>
		/// Sets the underlying data model for this UI control
		/// </summary>
		/// <param name="value">A literal value</param>
		protected void SyncFromEntity(StorageContext value)
		{
			SendOrPostCallback apply;

			if (this.entity != null)
				{
					apply = delegate(object v) {
						SetValue(RoleIdProperty, this.entity.RoleId);
						// The key is kept so the record can be looked up again through
						// Loader.FindByKey if it is dropped.
						this.key = this.entity.RoleId;

						SetValue(RoleNameProperty, this.entity.RoleName);

						SetValue(RoleDescriptionProperty, this.entity.RoleDescription);
					};
				}
			else
				{
					apply = delegate(object v) {
						// The flag stays set while the values are cleared because clearing
						// RoleDescriptionProperty runs its change callback, which reads Record4;
						// with the flag set, that getter does not try to reload the record by key
						// in the middle of clearing.
						this.isClearing = true;

						ClearValue(RoleIdProperty);

						ClearValue(RoleNameProperty);

						ClearValue(RoleDescriptionProperty);

						this.isClearing = false;
					};
				}

			// Dependency properties may only be touched on the owner's dispatcher thread. Invoke
			// is synchronous, so the values are in place before the modified flag is reset
			// below.
			if (this.Dispatcher.CheckAccess() == false)
				{
					this.Dispatcher.Invoke(apply, DispatcherPriority.Background, new object[] { null });
				}
			else
				{
					apply.Invoke(null);
				}

			// Loading values from a record is not an edit, so IsModified is cleared. HasPendingChanges
			// is static and shared by every instance, so it is left as is because other instances may
			// have raised it.
			IsModified = false;
		}

		public object Tag = null;

		#endregion

		/// <summary>
		/// Stores the value for the Identifier property
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierPropertyKey = DependencyProperty.RegisterReadOnly("__1601966735", typeof(string), typeof(FileEntry9), new UIPropertyMetadata("AccessRole"));

		/// <summary>
		/// Stores the value for the CurrentAccessMode property
		/// </summary>
		public static readonly DependencyProperty CurrentAccessModeProperty = DependencyProperty.Register("_1657455573", typeof(ContentMode), typeof(FileEntry9), new UIPropertyMetadata(ContentMode.Normal));

		/// <summary>
		/// Stores the value for the IsSelected property
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("__465272469", typeof(bool), typeof(FileEntry9), new UIPropertyMetadata(false));

		/// <summary>
		/// Stores the value for the IsReloadRequired property
		/// </summary>
		public static readonly DependencyProperty IsReloadRequiredProperty = DependencyProperty.Register("_52993035", typeof(bool), typeof(FileEntry9), new UIPropertyMetadata(false));

		/// <summary>
		/// One instance is shared because it carries no per-call data. The empty name covers all
		/// properties.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);

		/// <summary>
		/// Stores the value for the RoleId property
		/// </summary>
		public static readonly DependencyProperty RoleIdProperty = DependencyProperty.Register("_1755032781", typeof(string), typeof(FileEntry9), new UIPropertyMetadata(null));

		/// <summary>
		/// Stores the value for the RoleName property
		/// </summary>
		public static readonly DependencyProperty RoleNameProperty = DependencyProperty.Register("_1892118731", typeof(string), typeof(FileEntry9), new UIPropertyMetadata(null));

		/// <summary>
		/// Stores the value for the RoleDescription property
		/// </summary>
		public static readonly DependencyProperty RoleDescriptionProperty = DependencyProperty.Register("_2061209350", typeof(string), typeof(FileEntry9), new UIPropertyMetadata(null,
			(DependencyObject obj, DependencyPropertyChangedEventArgs e) => {
			var v = obj as FileEntry9;

			// Without a record, the new description stays only in the dependency property.
			if (v.Record4 == null) return;

			((RecordBase)v.Record4).IsDeferred = true;
			v.RoleDescription = (System.String)e.NewValue;
			((RecordBase)v.Record4).IsDeferred = false;
		}));

		#region Property Changed

		/// <summary>
		/// Property changing event
		/// </summary>
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				// This is a lock-free subscribe: the exchange only succeeds if no other thread
				// replaced the delegate since it was read. If one did, the loop retries with the
				// newer value.
				var current = this.propertyChangingHandler;

				System.ComponentModel.PropertyChangingEventHandler previous;

				do
				{
					previous = current;

					System.ComponentModel.PropertyChangingEventHandler combined = (System.ComponentModel.PropertyChangingEventHandler)Delegate.Combine(previous, value);

					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, combined, previous);
				}
				while ((current != previous));
			}
			remove
			{
				var current = this.propertyChangingHandler;

				System.ComponentModel.PropertyChangingEventHandler previous;

				do
				{
					previous = current;

					System.ComponentModel.PropertyChangingEventHandler reduced = (System.ComponentModel.PropertyChangingEventHandler)Delegate.Remove(previous, value);

					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, reduced, previous);
				}
				while ((current != previous));
			}
		}

		private System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler = null;

		/// <summary>
		/// Property changed event
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				var current = this.propertyChangedHandler;

				System.ComponentModel.PropertyChangedEventHandler previous;

				do
				{
					previous = current;

					System.ComponentModel.PropertyChangedEventHandler combined = (System.ComponentModel.PropertyChangedEventHandler)Delegate.Combine(previous, value);

					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, combined, previous);
				}
				while ((current != previous));
			}
			remove
			{
				var current = this.propertyChangedHandler;

				System.ComponentModel.PropertyChangedEventHandler previous;

				do
				{
					previous = current;

					System.ComponentModel.PropertyChangedEventHandler reduced = (System.ComponentModel.PropertyChangedEventHandler)Delegate.Remove(previous, value);

					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, reduced, previous);
				}
				while ((current != previous));
			}
		}

		private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = null;

		#region Event Accessors

		/// <summary>
		/// Fired when something is about to change on a property
		/// </summary>
		protected void RaisePropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
				this.propertyChangingHandler(this, emptyChangingArgs);

			return;
		}

		/// <summary>
		/// Fired when something has changed on a property with a property name
		/// </summary>
		protected void RaisePropertyChanged(string propertyName)
		{
			if ((this.propertyChangedHandler != null))
				this.propertyChangedHandler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

			return;
		}

		#endregion

		/// <summary>
		/// Event for data context change
		/// </summary>
		private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var source = sender as StorageContext;

			// Deferred changes come from this wrapper's own writes through the RoleDescription
			// callback, so the dependency property already holds the new value and only listeners
			// are notified.
			if (((RecordBase)source).IsDeferred == true)
			{
				if ((this.propertyChangedHandler != null))
					this.propertyChangedHandler(sender, e);
			}
			else
			{
				this.NotifyPropertyChangedOnUi(source, e);
			}
		}

		protected void NotifyPropertyChangedOnUi(StorageContext sourceEntity, System.ComponentModel.PropertyChangedEventArgs e)
		{
			SendOrPostCallback apply = delegate(object v) {
				switch (e.PropertyName)
				{
					// The case labels are the registered names of RoleIdProperty, RoleNameProperty
					// and RoleDescriptionProperty. The record must raise PropertyChanged with
					// these same strings, or the dependency property is not refreshed; listeners
					// are still notified below.
					case "_1755032781":

						if ((string)this.GetValue(RoleIdProperty) != this.entity.RoleId)
							{
								this.SetValue(RoleIdProperty, this.entity.RoleId);
								this.key = this.entity.RoleId;
							}

						break;
					case "_1892118731":

						if ((string)this.GetValue(RoleNameProperty) != this.entity.RoleName)
							{
								this.SetValue(RoleNameProperty, this.entity.RoleName);
							}

						break;
					case "_2061209350":

						if ((string)this.GetValue(RoleDescriptionProperty) != this.entity.RoleDescription)
							{
								this.SetValue(RoleDescriptionProperty, this.entity.RoleDescription);
							}

						break;
				}

				// Listeners receive the record as the sender, not this wrapper.
				if (this.propertyChangedHandler != null)
					this.propertyChangedHandler(sourceEntity, e);
			};

			if (this.Dispatcher.CheckAccess() == false)
				{
					// Invoke at Background priority blocks the calling thread until the UI thread
					// has applied the change.
					this.Dispatcher.Invoke(apply, DispatcherPriority.Background, new object[] { null });
				}
			else
				{
					apply.Invoke(null);
				}
		}

		#endregion

		#region Association Definitions

		/// <summary>
		/// The associated ID
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string RoleId
		{
			get
			{
				DispatcherOperationCallback getter = (v) => {

				// For database-backed wrappers the record is the source of truth and is reloaded
				// by key when missing. Otherwise the value comes from the dependency property.
				if ((this.IsDbBacked == true))
				{
					if ((entity == null))
						{
							StorageContext loaded = this.Loader?.FindByKey(this.key);

							if ((loaded != null)) this.Record4 = loaded;
						}

					if ((entity != null))
						{
							return entity.RoleId;
						}
					}

					return (string)this.GetValue(RoleIdProperty);
				};

				// GetValue needs the dispatcher thread, so calls from other threads are
				// marshalled. The getter returns object, hence the cast.
				if (this.Dispatcher.CheckAccess() == false)
				{
					return (System.String) this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[] { null });
				}
				else
				{
					return (System.String)getter(null);
				}

			}
			set
			{
			}
		}

		/// <summary>
		/// The associated name
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string RoleName
		{
			get
			{
				DispatcherOperationCallback getter = (v) => {

				if ((this.IsDbBacked == true))
				{
					if ((entity == null))
						{
							StorageContext loaded = this.Loader?.FindByKey(this.key);

							if ((loaded != null)) this.Record4 = loaded;
						}

					if ((entity != null))
						{
							return entity.RoleName;
						}
					}

					return (string)this.GetValue(RoleNameProperty);
				};

				if (this.Dispatcher.CheckAccess() == false)
				{
					return (System.String) this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[] { null });
				}
				else
				{
					return (System.String)getter(null);
				}

			}
			set
			{
			}
		}

		/// <summary>
		/// The associated description
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string RoleDescription
		{
			get
			{
				DispatcherOperationCallback getter = (v) => {

				if ((this.IsDbBacked == true))
				{
					if ((entity == null))
						{
							StorageContext loaded = this.Loader?.FindByKey(this.key);

							if ((loaded != null)) this.Record4 = loaded;
						}

					if ((entity != null))
						{
							return entity.RoleDescription;
						}
					}

					return (string)this.GetValue(RoleDescriptionProperty);
				};

				if (this.Dispatcher.CheckAccess() == false)
				{
					return (System.String) this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[] { null });
				}
				else
				{
					return (System.String)getter(null);
				}

			}
			set
			{
				SendOrPostCallback setter = delegate(object v) {
					// A record must be attached. The value is written only when it differs, so an
					// unchanged assignment does not mark the entity modified.
					if (this.entity.RoleDescription != value)
					{
						this.entity.RoleDescription = value;
						this.IsModified = true;
						FileEntry9.HasPendingChanges = true;
					}
				};

				if (this.Dispatcher.CheckAccess() == false)
				{
					this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] {value});
				}
				else
				{
					setter.Invoke(value);
				}

			}
		}

		/// <summary>
		/// Static helper that returns access information
		/// </summary>
		public static string[] AccessLevels
		{
			get
			{
				// A new array is returned on each call, so callers cannot change a shared copy.
				return new string[] {"Read", "Write", "All"};
			}
		}
		#endregion

		#region Entity Sources

		///<summary>
		/// Returns the role set object which this association checks
		/// </summary>
		public LinkNode RoleSet
		{
			get
			{
				// The cached role set is reused until its entity is flagged for reload; then it is
				// looked up again by RoleName.
				if (!(roleSet == null || roleSet.Entity.IsReloadRequired))
					{
						return roleSet;
					}

				roleSet = FileSystemSyncView.ShareTree.FindItemByName(this.RoleName);

				return roleSet;
			}

			set
			{
				// The link is stored on whichever record type is active, so value must not be
				// null.
				if (FileSystemSyncView.IsInitialized == false)
					{
						(Record4 as LegacyAccessRoleRecord).RoleSet = value.Entity as ShareItem;
					}
					else
					{
						(Record4 as AccessRoleRecord).RoleSet = value.Entity as Data.FileSystemVShellDB.LinkItem;
					}

				roleSet = value;
			}
		}

		/// <summary>
		/// Returns the injected enumerable list. If it doesn't exist, it creates a new list based on the automatic list.
		/// </summary>
		public IDocumentEntity[] Children
		{
			get
			{	if ((ExtraRoles == null || ExtraRoles.Length == 0))
					{
						IDocumentEntity[] own = new IDocumentEntity[] { this.RoleSet };

						return  own ;
					}
				else
					{
						IDocumentEntity[] extra = ExtraRoles;

						IDocumentEntity[] own = new IDocumentEntity[] { this.RoleSet };

						// Union puts RoleSet first and drops duplicates by default equality.
						return own.Union(extra).ToArray();
					}
			}
		}

		#endregion

		#region Derivative Data

		/// <summary>
		/// Clean up the result collections
		/// </summary>
		public void Save(RecordKind[] kinds = null)
		{
			// A null kinds array invalidates every derived collection.
			if ((kinds == null || kinds.Contains(RecordKind.Value48)))
				{
					// The cached list is dropped and the record's entries are flagged, so the next
					// read of Entries rebuilds from fresh data.
					entries = null;

					if (FileSystemSyncView.IsInitialized == false)
						{
							(Record4 as LegacyAccessRoleRecord).EntriesLoaded = false;
						}
						else
						{
							(Record4 as AccessRoleRecord).EntriesStale = true;
						}
				}

		}

		/// <summary>
		/// Clean up the result collections
		/// </summary>
		public void Discard()
		{
			// Unlike Save, this also empties the legacy record's entry collection, or drops the
			// collection on the newer record.
			entries = null;

			if (FileSystemSyncView.IsInitialized == false)
				{
					(Record4 as LegacyAccessRoleRecord).EntriesLoaded = false;
					(Record4 as LegacyAccessRoleRecord).Entries.Clear();
				}
				else
				{
					(Record4 as AccessRoleRecord).Entries = null;
				}

		}

		/// <summary>
		/// Stores derived collections
		/// </summary>
		public FolderEntryAccessList Entries
		{
			get
			{
				if ((entries == null))
					{
						EnsureEntries();
					}

				return entries;
			}

			set
			{
				// Only null is accepted, as a way to invalidate the list. Other values are
				// ignored.
				if ((value == null))
					{
						entries = null;
					}
			}
		}

		private FolderEntryAccessList entries = null;

		/// <summary>
		/// Creates LinqEntitySets based on the results of queries
		/// </summary>
		public void EnsureEntries()
		{
			if ((this.Page != null && this.Page.ViewState != null))
				{
					this.EnsureEntries(this.Page.ViewState.WindowSize, this.Page.ViewState.CurrentPageIndex, false);
				}
				else
				{
					// Without a page view state the defaults give PageWindow 20, PageStep 20
					// and CurrentPageIndex 50.
					this.EnsureEntries(20, 50, false);
				}
		}

		/// <summary>
		/// Creates LinqEntitySets based on the results of queries
		/// </summary>
		public void EnsureEntries(int pageIndex, int pageSize, bool Refresh)
		{
					// Without Refresh, an existing list is kept unchanged and nothing is queried.
					if ((Refresh == false))
					{
						if ((entries != null))
							{
								return;
							}
					}

					if ((entries == null))
						{
							entries = new FolderEntryAccessList();
						}

					// The first argument sets both PageWindow and PageStep, and the second
					// sets CurrentPageIndex.
					if ((entries.PageWindow != pageIndex)) { entries.PageWindow = pageIndex; entries.PageStep = pageIndex; }
					if ((entries.CurrentPageIndex != pageSize)) entries.CurrentPageIndex = pageSize;

					if (FileSystemSyncView.IsInitialized == false)
					{
					// Refresh flags the record's cached entries, so Reload below fetches them
					// again.
					if ((Refresh == true))
						{
							(Record4 as LegacyAccessRoleRecord).EntriesLoaded = false;
						}
					entries.CurrentRecords = (Record4 as LegacyAccessRoleRecord).Entries;
					}
					else
					{
					if ((Refresh == true))
						{
							(Record4 as AccessRoleRecord).EntriesStale = true;
						}
					entries.CurrentEntities = (Record4 as AccessRoleRecord).Entries;
					}

					// Reload runs only after the record's entry collection has been bound to the
					// list.
					entries.Reload();

		}


		/// <summary>
		/// Asynchronously sets the Entries collection
		/// </summary>
		/// <returns></returns>
		public IAsyncResult BeginLoad(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (this.Page != null && this.Page.ViewState != null)
			{
				return BeginLoad(this.Page.ViewState.WindowSize, this.Page.ViewState.CurrentPageIndex, false, dispatcher, callback, state);
			}
			else
			{
				return BeginLoad(20, 50, false, dispatcher, callback, state);
			}
		}

		/// <summary>
		/// Asynchronously sets the Entries collection
		/// </summary>
		/// <returns></returns>
		public IAsyncResult BeginLoad(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{

					// If the data already exists, dont bother requerying
					if ((Refresh == false && entries != null))
					{
						if ((callback != null))
							{
								IAsyncResult completed = new CompletedAsyncResult();
								(completed as CompletedAsyncResult).AsyncState = state;
								callback.Invoke(completed);
							}

						return null;
					}

					// Setup threading context for callback
					this.callbackDispatcher = dispatcher;
					bool loadSkipped = false;
					// Invoke background process
					System.Action loadAction = () =>
										{
										this.isLoadCompleted = false;

										// BACKGROUND THREAD
										lock (this)
											{

												if (this.isLoadCompleted == true)
													{
														// Callback to our Async process that we're done
														IAsyncResult completed = new CompletedAsyncResult();
														(completed as CompletedAsyncResult).AsyncState = state;
														this.EndLoad(completed, callback);
														loadSkipped = true;

														return;
													}

												// The list is constructed on the dispatcher's
												// thread; the Invoke blocks the background thread
												// until it exists.
												dispatcher.Invoke((System.Action)(() => this.entries = new FolderEntryAccessList()));

						if ((entries.PageWindow != pageIndex)) { entries.PageWindow = pageIndex; entries.PageStep = pageIndex; }
						if ((entries.CurrentPageIndex != pageSize)) entries.CurrentPageIndex = pageSize;

						if (FileSystemSyncView.IsInitialized == false)
						{
						if ((Refresh == true))
							{
								(Record4 as LegacyAccessRoleRecord).EntriesLoaded = false;
							}

						entries.CurrentRecords = (Record4 as LegacyAccessRoleRecord).Entries;
						}
						else
						{
						if ((Refresh == true))
							{
								(Record4 as AccessRoleRecord).EntriesStale = true;
							}

						entries.CurrentEntities = (Record4 as AccessRoleRecord).Entries;
						}
												} // END LOCK
										} // END ACTION
										;

					// Invoke callback on the original thread
					AsyncCallback onComplete = (ar) =>
					{
						try
						{
							loadAction.EndInvoke(ar);
						}
						catch (Exception ex)
						{
							// A failed load is raised on the dispatcher instead of completing normally.
							dispatcher.BeginInvoke((System.Action)(() => { throw new System.Reflection.TargetInvocationException(ex); }));
							return;
						}

						if (loadSkipped == false) this.EndLoad(ar, callback);
					};

					// The delegate's BeginInvoke runs the load on a thread-pool thread. onComplete
					// also runs there, and EndLoad moves the work back to the stored dispatcher.
					return loadAction.BeginInvoke(onComplete, state);

		}

		private Dispatcher callbackDispatcher = null;

		private bool isLoadCompleted = false;

		/// <summary>
		/// Called on Async completion
		/// </summary>
		public void EndLoad(IAsyncResult result, AsyncCallback callback)
		{
		isLoadCompleted = true;

		// EndLoad calls itself on callbackDispatcher, so Reload and the caller's callback always
		// run on that thread. This needs a BeginLoad call that reached the loading path first, or
		// the field is null.
		if (callbackDispatcher.CheckAccess() == false)
				{
					callbackDispatcher.Invoke((AsyncInvoker)this.EndLoad, result, callback);
				}
				else
				{
					entries.Reload();

					if ((callback != null))
						{
							callback.Invoke(result);
						}
				}

			return;
		}
		#endregion

		#region For Validation Functions


		/// <summary>
		/// This can be overridden to return children that should be validated when someone calls
		/// Validate()
		/// </summary>
		protected IDocumentEntity[] ExtraRoles
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Performing validation
		/// </summary>
		/// <returns></returns>
		public bool IsReadOnly2
		{
			get
			{

				return true;
			}
		}

		/// <summary>
		/// Returns validating child nodes.
		/// </summary>
		public IDocumentEntity[] Siblings
		{
			get
			{
				// Reading Entries here triggers a load when no list exists yet.
				IPagedDocument[] documents = new IPagedDocument[] {
                this.Entries};

				System.Collections.Generic.List<IDocumentEntity> result = new System.Collections.Generic.List<IDocumentEntity>();

				foreach (IPagedDocument document in documents)
					{
						result.AddRange(document.GetDocuments());
					}

				return result.ToArray();
			}
		}
		#endregion


        #region Pagination Overrides

        private PageHost[] filters = null;

        /// <summary>
        /// Holds default search parameters for this entity type.
        /// </summary>
        public PageHost[] Filters
        {
            get
            {
                if ((this.filters == null))
                {
                    System.Collections.Generic.List<PageHost> hosts = new System.Collections.Generic.List<PageHost>();

                    // The filter list is built once. The registered view factory is used when one
                    // exists.
                    PageHost host = (FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create());

                    host.SourceKind = RecordKind.Value48;
                    host.TargetKind = RecordKind.Value48;
                    // This identifier must match the module id strings checked in Select and the
                    // other paging methods.
                    host.Identifier = "FolderEntryAccesss";
                    host.IsDefault = false;
                    hosts.Add(host);

                    filters = hosts.ToArray();
                }

                return filters;
            }

            set
            {
                if ((value == null))
                {
                    this.filters = null;
                }
            }
        }

        /// <summary>
        /// This is used when query objects needs to retrieve data for an entity object (Navigate Paginated Sets).
        /// </summary>
        /// <param name="pageHost">Page Info</param>
        /// <param name="moduleId">Module ID calling this</param>
        /// <returns>List of objects to show based on page parameters</returns>
        public IDocumentEntity[] Select(PageHost pageHost, string moduleId, bool Refresh)
        {
            switch (moduleId)
            {
                case "FolderEntryAccesss":
                    // Select, Search and Resolve subscribe and unsubscribe in one call. The Begin
                    // variants only subscribe, and Collect, Lookup and Find do the matching
                    // unsubscribe, so they must be called in pairs.
                    if (this.Page != null) this.Page.ViewState.SubscribeDataChanges();

                    // Refresh drops the cached list so that EnsureEntries rebuilds it.
                    if (Refresh) entries = null;

                    this.EnsureEntries(pageHost.WindowSize, pageHost.CurrentPageIndex, Refresh);
                    if (pageHost != null) pageHost.PageSource = this.Entries;
                    IDocumentEntity[] result = this.Entries.GetDocuments();
                    if (this.Page != null) this.Page.ViewState.UnsubscribeDataChanges();
                    return result;

            }
            // Unknown module ids give an empty array here. The asynchronous variants return null
            // instead.
            return new IDocumentEntity[0];
        }

        /// <summary>
        /// This is used when query objects needs to retrieve data for an entity object (Navigate Paginated Sets).
        /// </summary>
        /// <param name="pageHost">Page Info</param>
        /// <param name="moduleId">Module ID calling this</param>
        /// <returns>List of objects to show based on page parameters</returns>
        public IAsyncResult BeginSelect(PageHost pageHost, string moduleId, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (moduleId)
            {
                case "FolderEntryAccesss":
                    if (Page != null) Page.ViewState.SubscribeDataChanges();
                    if (Refresh) entries = null;

                    return this.BeginLoad(pageHost.WindowSize, pageHost.CurrentPageIndex, Refresh, dispatcher, callback, state);

            }
            return null;
        }

        /// <summary>
        /// This is used when query objects needs to retrieve data for an entity object (Navigate Paginated Sets).
        /// </summary>
        /// <param name="pageHost">Page Info</param>
        /// <param name="moduleId">Module ID calling this</param>
        /// <returns>List of objects to show based on page parameters</returns>
        public IDocumentEntity[] Collect(PageHost pageHost, string moduleId, bool Refresh)
        {
            switch (moduleId)
            {
                case "FolderEntryAccesss":
                    if (pageHost != null) pageHost.PageSource = this.Entries;
                    IDocumentEntity[] result = this.Entries.GetDocuments();
                    if (Page != null) Page.ViewState.UnsubscribeDataChanges();
                    return result;

            }
            return new IDocumentEntity[0];
        }

        /// <summary>
        /// This is used when query objects needs to retrieve data for an entity object (Navigate Paginated Sets).
        /// </summary>
        /// <param name="pageHost">Page Info</param>
        /// <param name="moduleId">Module ID calling this</param>
        /// <returns>List of objects to show based on page parameters</returns>
        public IPageSource[] Search(PageHost pageHost, string moduleId, bool Refresh)
        {
            switch (moduleId)
            {
                case "FolderEntryAccesss":
                    if (Page != null) Page.ViewState.SubscribeDataChanges();
                    if (Refresh) entries = null;

                    this.EnsureEntries(pageHost.WindowSize, pageHost.CurrentPageIndex, Refresh);
                    if (pageHost != null) pageHost.PageSource = this.Entries;
                    // Search returns every page, while Resolve returns only the pages already
                    // loaded.
                    IPageSource[] result = this.Entries.GetAllPages();
                    if (Page != null) Page.ViewState.UnsubscribeDataChanges();
                    return result;

            }
            return new IPageSource[0];
        }

        /// <summary>
        /// This is used when query objects needs to retrieve data for an entity object (Navigate Paginated Sets).
        /// </summary>
        /// <param name="pageHost">Page Info</param>
        /// <param name="moduleId">Module ID calling this</param>
        /// <returns>List of objects to show based on page parameters</returns>
        public IAsyncResult BeginSearch(PageHost pageHost, string moduleId, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (moduleId)
            {
                case "FolderEntryAccesss":
                    if (Page != null) Page.ViewState.SubscribeDataChanges();
                    if (Refresh) entries = null;

                    return this.BeginLoad(pageHost.WindowSize, pageHost.CurrentPageIndex, Refresh, dispatcher, callback, state);

            }
            return null;
        }

        /// <summary>
        /// This is used when query objects needs to retrieve data for an entity object (Navigate Paginated Sets).
        /// </summary>
        /// <param name="pageHost">Page Info</param>
        /// <param name="moduleId">Module ID calling this</param>
        /// <returns>List of objects to show based on page parameters</returns>
        public IPageSource[] Lookup(PageHost pageHost, string moduleId, bool Refresh)
        {
            switch (moduleId)
            {
                case "FolderEntryAccesss":
                    if (pageHost != null) pageHost.PageSource = this.Entries;
                    IPageSource[] result = this.Entries.GetAllPages();
                    if (Page != null) Page.ViewState.UnsubscribeDataChanges();
                    return result;

            }
            return new IPageSource[0];
        }

        /// <summary>
        /// This is used when query objects needs to retrieve data for an entity object (Navigate Paginated Sets).
        /// </summary>
        /// <param name="pageHost">Page Info</param>
        /// <param name="moduleId">Module ID calling this</param>
        /// <returns>List of objects to show based on page parameters</returns>
        public IPageSource[] Resolve(PageHost pageHost, string moduleId, bool Refresh)
        {
            switch (moduleId)
            {
                case "FolderEntryAccesss":
                    if (Page != null) Page.ViewState.SubscribeDataChanges();
                    if (Refresh) entries = null;

                    this.EnsureEntries(pageHost.WindowSize, pageHost.CurrentPageIndex, Refresh);
                    if (pageHost != null) pageHost.PageSource = this.Entries;
                    IPageSource[] result = this.Entries.GetVisiblePages();
                    if (Page != null) Page.ViewState.UnsubscribeDataChanges();
                    return result;

            }
            return new IPageSource[0];
        }

        /// <summary>
        /// This is used when query objects needs to retrieve data for an entity object (Navigate Paginated Sets).
        /// </summary>
        /// <param name="pageHost">Page Info</param>
        /// <param name="moduleId">Module ID calling this</param>
        /// <returns>List of objects to show based on page parameters</returns>
        public IAsyncResult BeginResolve(PageHost pageHost, string moduleId, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (moduleId)
            {
                case "FolderEntryAccesss":
                    if (Page != null) Page.ViewState.SubscribeDataChanges();
                    if (Refresh) entries = null;

                    return this.BeginLoad(pageHost.WindowSize, pageHost.CurrentPageIndex, Refresh, dispatcher, callback, state);

            }
            return null;
        }

        /// <summary>
        /// This is used when query objects needs to retrieve data for an entity object (Navigate Paginated Sets).
        /// </summary>
        /// <param name="pageHost">Page Info</param>
        /// <param name="moduleId">Module ID calling this</param>
        /// <returns>List of objects to show based on page parameters</returns>
        public IPageSource[] Find(PageHost pageHost, string moduleId, bool Refresh)
        {
            switch (moduleId)
            {
                case "FolderEntryAccesss":
                    if (pageHost != null) pageHost.PageSource = this.Entries;
                    IPageSource[] result = this.Entries.GetVisiblePages();
                    if (Page != null) Page.ViewState.UnsubscribeDataChanges();
                    return result;

            }
            return new IPageSource[0];
        }

        /// <summary>
        /// This is used if someone wants to preview all the data for an entity in a given collection.
        /// </summary>
        /// <param name="moduleId">Module ID calling this</param>
        /// <returns>List of objects to show on current page.</returns>
        /// <remarks>Useful for combobox/entitylist data source lookups.</remarks>
        public IPageSource[] FindByName(string moduleId)
        {
            bool loaded = true;


            switch (moduleId)
            {
                case "FolderEntryAccesss":
                    System.Collections.Generic.List<IPageSource> pages = new System.Collections.Generic.List<IPageSource>();

                    // The window is moved forward by one WindowSize. The result is null only when
                    // the move reports its pages as not loaded; when no move is possible, the
                    // array is empty.
                    if (this.Entries != null && this.Entries.CanUndo == true)
                    {
                        this.Entries.ShiftWindowLocked(this.Entries.PageWindow, out loaded);

                        if (loaded == true)
                        {
                            foreach (IPageSource item in this.Entries.VisiblePages)
                                pages.Add(item);
                        }


                    }

                    return loaded == true ? pages.ToArray() : null;

            }
            return new IPageSource[0];
        }

        /// <summary>
        /// This is used if someone wants to preview all the data for an entity in a given collection.
        /// </summary>
        /// <param name="moduleId">Module ID calling this</param>
        /// <returns>List of objects to show on current page.</returns>
        /// <remarks>Useful for combobox/entitylist data source lookups.</remarks>
        public IPageSource[] FindByPath(string moduleId)
        {
            bool loaded = true;


            switch (moduleId)
            {
                case "FolderEntryAccesss":
                    System.Collections.Generic.List<IPageSource> pages = new System.Collections.Generic.List<IPageSource>();

                    if (this.Entries != null && this.Entries.CanRedo == true)
                    {
                        // This mirrors FindByName, but moves back by one WindowSize when CanRedo
                        // allows it.
                        this.Entries.ShiftWindowLocked(-this.Entries.PageWindow, out loaded);

                        if (loaded == true)
                        {
                            foreach (IPageSource item in this.Entries.VisiblePages)
                                pages.Add(item);
                        }


                    }

                    return loaded == true ? pages.ToArray() : null;

            }
            return new IPageSource[0];
        }

        #endregion

	}
}
