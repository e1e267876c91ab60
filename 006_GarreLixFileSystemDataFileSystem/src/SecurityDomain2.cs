/*
 * Holds one security-domain row as a change-tracked entity with EntitySet children, and raises
 * PropertyChanging and PropertyChanged from every mapped setter. Five child sets are filled
 * lazily. The first read of each collection property, or any read after its Stale flag is set,
 * goes through a Handle* method that asks the optional ChangeHandler for entities and raises a
 * batch event on the data context for them. Parents are held through weak references, and
 * Accounts, Groups, Parents and Children are array caches built from those sets. CopyInto walks
 * the child sets to build a SecurityDomain copy, reuses children already copied through the
 * IsVisited markers, and attaches the result to the context's PermissionTable.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data;
	using System.Threading;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data.Linq.SqlClient;

	/// <summary>
	/// Serialized through DataContract under the name given here. Each member is serialized under
	/// the name in its own DataMember attribute, not under the property name, so renaming a
	/// property does not change its serialized form.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="SecurityDomain")]
	public class SecurityDomain2 : SiteEntityBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Optional predicate read only by HandleAccountsRemoving, which serves the
		/// ExtAccessAccounts load. When it is set and returns false for a domain, the change
		/// handler is not asked and no batch event is raised. It is static, so one value applies to
		/// every instance.
		/// </summary>
		public static ItemPredicate ExtAccessAccountsFilter = null;
		/// <summary>
		/// Optional predicate read only by HandleFoldersRemoving for the ExtAccessDomains load,
		/// with the same veto rule as ExtAccessAccountsFilter and the same static scope.
		/// </summary>
		public static DomainFilter ExtAccessDomainsFilter = null;
		
		/// <summary>
		/// One shared args instance with an empty property name. OnPropertyChanging sends it for
		/// every property, so listeners learn that something is about to change but not which
		/// member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		#region Notify Change Support

		/// <summary>
		/// Backing delegates for the two events. The accessors below replace them atomically rather
		/// than under a lock.
		/// </summary>
		private PropertyChangingEventHandler _PropertyChanging;
		private PropertyChangedEventHandler _PropertyChanged;
		
		public override event PropertyChangingEventHandler PropertyChanging
		{
			// Lock-free subscribe: combine onto a snapshot and publish with CompareExchange. If
			// another thread swapped the field in between, the returned value differs from the
			// snapshot and the loop retries with the fresh delegate, so no concurrent subscription
			// is lost.
			add
			{
				PropertyChangingEventHandler handler0 = this._PropertyChanging;
				PropertyChangingEventHandler handler1;
				do
				{
					handler1 = handler0;
					PropertyChangingEventHandler handler2 = (PropertyChangingEventHandler)global::System.Delegate.Combine(handler1, value);
					handler0 = Interlocked.CompareExchange(ref this._PropertyChanging, handler2, handler1);
				}
				while (handler0 != handler1);
			}
			// Same retry loop for unsubscribe. Delegate.Remove returns the list unchanged when the
			// handler is not in it, so removing an unknown handler leaves the event as it was.
			remove
			{
				PropertyChangingEventHandler handler0 = this._PropertyChanging;
				PropertyChangingEventHandler handler1;
				do
				{
					handler1 = handler0;
					PropertyChangingEventHandler handler2 = (PropertyChangingEventHandler)global::System.Delegate.Remove(handler1, value);
					handler0 = Interlocked.CompareExchange(ref this._PropertyChanging, handler2, handler1);
				}
				while (handler0 != handler1);
			}
		}
		
		/// <summary>
		/// Uses the same CompareExchange retry pattern as PropertyChanging, on its own backing
		/// field.
		/// </summary>
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler handler0 = this._PropertyChanged;
				PropertyChangedEventHandler handler1;
				do
				{
					handler1 = handler0;
					PropertyChangedEventHandler handler2 = (PropertyChangedEventHandler)global::System.Delegate.Combine(handler1, value);
					handler0 = Interlocked.CompareExchange(ref this._PropertyChanged, handler2, handler1);
				}
				while (handler0 != handler1);
			}
			remove
			{
				PropertyChangedEventHandler handler0 = this._PropertyChanged;
				PropertyChangedEventHandler handler1;
				do
				{
					handler1 = handler0;
					PropertyChangedEventHandler handler2 = (PropertyChangedEventHandler)global::System.Delegate.Remove(handler1, value);
					handler0 = Interlocked.CompareExchange(ref this._PropertyChanged, handler2, handler1);
				}
				while (handler0 != handler1);
			}
		}
		
		protected virtual void OnPropertyChanging()
		{
			// Copied into a local so that an unsubscribe on another thread between the null check
			// and the call cannot leave a null delegate to invoke.
			PropertyChangingEventHandler handler = this._PropertyChanging;
			if ((handler != null))
			{
				handler(this, SecurityDomain2.emptyChangingEventArgs);
			}
		}

		protected virtual void OnPropertyChanged(string propertyName)                                                               
		{
		    PropertyChangedEventHandler handler = this._PropertyChanged;
		    if ((handler != null))
		    {
		        // Unlike the changing event, this one builds fresh args carrying the property
		        // name, so listeners can tell which member changed.
		        handler(this, new PropertyChangedEventArgs(propertyName));
		    }
		}

		#endregion

		private void OnCreated()
		{
			// Called as the last step of the constructor, after all five child sets exist, so
			// listeners on this context event receive an entity whose collections are ready.
			FileSystemVShellDataContext.RaiseRecordType40Single(this);
		}

		public override string EntityKey
		{
			get
			{
				// Id must be non-null before this is read, because calling ToString on a null
				// string reference throws NullReferenceException.
				return Id.ToString();
			}
		}
		
		/// <summary>
		/// Optional hook consulted by every Handle* method. While it is null, the loading paths
		/// raise nothing, and the replacing and assigning paths raise a batch for the incoming
		/// entities unchanged.
		/// </summary>
		public ChangeHandlerBase3 ChangeHandler = null;
		
		/// <summary>
		/// Weak, so a child domain does not keep its parent alive. Once the parent is collected,
		/// ParentSecurityDomain reads null.
		/// </summary>
		private global::System.WeakReference _parentSecurityDomainRef;
		
		private global::System.WeakReference _parentRecordRef;

		private string _id;
		private string _domainName;
		private string _protocol;
		private bool _isEnabled;
		private bool _isLocked;
		private string _name;
		private string _description;
		private string _notes;
		private System.Nullable<bool> _isTrusted;
		private System.Nullable<System.DateTime> _lastModified;
		private string _comment;
		private System.Nullable<int> _port;

		private global::System.WeakReference _cachedValueRef = null;

		private object _cachedArray = null;

		/// <summary>
		/// Arrays are held strongly; any other value is held weakly and may be collected, after
		/// which it reads as null. The getter checks the array first; assigning a non-array clears
		/// it, and assigning null clears both.
		/// </summary>
		public object CachedValue
		{
			get 
			{
				if ((_cachedArray != null)) return _cachedArray;
				return (_cachedValueRef == null ? null : _cachedValueRef.Target);
			}
			set
			{
				if ((value != null))
				{
					if (value.GetType().IsArray)
						_cachedArray = value;
					else
					{
						_cachedArray = null;
						_cachedValueRef = new System.WeakReference(value);
					}
				}
				else
				{
					_cachedArray = null;
					_cachedValueRef = null;
				}
			}
		}
		
		/// <summary>
		/// Constant false; it does not read _isLocked or IsLocked.
		/// </summary>
		public bool IsLocked2
		{
			get 
			{ 
				return false;
			}
		}

		/// <summary>
		/// Set by TriggerLoad after LoadCallback returns, or directly through IsInitialized.
		/// </summary>
		private bool _isInitialized = false;

		/// <summary>
		/// Invoked by TriggerLoad only while the entity is not yet initialized.
		/// </summary>
		public global::System.Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2> LoadCallback = null;
		#region Children
		/// <summary>
		/// Each child collection has four pieces. The EntitySet holds the entities. A Loaded flag
		/// marks that the first read has run the loading handler. A public Stale flag makes the
		/// next read run that handler again. An Assigned flag lets only the first non-null
		/// assignment go through the replacing handler.
		/// </summary>
		private EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain> _accessAccounts;

		private bool _accessAccountsLoaded = false;

		public bool AccessAccountsStale = false;

		private bool _accessAccountsAssigned = false;

		/// <summary>
		/// Array built by Accounts from the linked groups. Setting AccountsDirty forces the next
		/// read to rebuild it.
		/// </summary>
		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccount[] _accountsCache = null;

		public bool AccountsDirty = false;

		private EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain> _extAccessAccounts;

		private bool _extAccessAccountsLoaded = false;

		public bool ExtAccessAccountsStale = false;

		private bool _extAccessAccountsAssigned = false;

		private EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2> _accessDomains;

		private bool _accessDomainsLoaded = false;

		public bool AccessDomainsStale = false;

		private bool _accessDomainsAssigned = false;

		/// <summary>
		/// Array built by Groups from the linked records, with GroupsDirty playing the same role as
		/// AccountsDirty.
		/// </summary>
		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord[] _groupsCache = null;

		public bool GroupsDirty = false;

		private EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2> _extAccessDomains;

		private bool _extAccessDomainsLoaded = false;

		public bool ExtAccessDomainsStale = false;

		private bool _extAccessDomainsAssigned = false;

		private EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2> _domainChildren;

		private bool _domainChildrenLoaded = false;

		public bool DomainChildrenStale = false;

		private bool _domainChildrenAssigned = false;
		#endregion

		#region Parents

		/// <summary>
		/// Built on the first read of Parents or Children and kept until null is assigned to that
		/// property. Changes to the parent links or child sets do not clear them.
		/// </summary>
		private ScriptibleEntity[] _parentsCache = null;

		private ScriptibleEntity[] _childrenCache = null;

		#endregion
		
		/// <summary>
		/// Each EntitySet gets attach and detach callbacks, so Add, Remove, Assign and Clear on it
		/// run the matching Attach* or Detach* method for every entity going in or out.
		/// </summary>
		public SecurityDomain2()
		{
			this._parentSecurityDomainRef = null;
			this._parentRecordRef = null;

			this._accessAccounts = new EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain>(new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain>(this.AttachAccessAccount), new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain>(this.DetachAccessAccount));
			this._extAccessAccounts = new EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain>(new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain>(this.AttachExtAccessAccount), new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain>(this.DetachExtAccessAccount));
			this._accessDomains = new EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2>(new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2>(this.AttachAccessDomain), new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2>(this.DetachAccessDomain));
			this._extAccessDomains = new EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2>(new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2>(this.AttachExtAccessDomain), new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2>(this.DetachExtAccessDomain));
			this._domainChildren = new EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2>(new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2>(this.AttachDomainChild), new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2>(this.DetachDomainChild));
			OnCreated();
		}

		#region Child Loading

		/// <summary>
		/// Loading path. Pending starts empty, so only entities that the change handler adds to it
		/// are announced. When it is non-empty, one batch event goes to the context, and each
		/// entity's IsDataInitializing is cleared only after the listeners have run.
		/// </summary>
		private void HandleAccountsLoading(ScriptibleEntity sender, EntitySet<AccessAccountDomain> entities, string propertyName)
		{
			var pending = new List<AccessAccountDomain>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
			{
				this.ChangeHandler.HandleAccountsLoading(this, entities, pending, ref result);
			}
			if ((pending.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseDocumentBatch(sender, pending, propertyName, out handled);
				foreach (var entity in pending) entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Unlike the loading path, pending starts as a copy of the incoming set, so the batch is
		/// raised whenever that set is non-empty, even with no change handler. The handler gets the
		/// set by ref and may swap it, and the caller then assigns whatever the ref holds. The
		/// batch call also takes pending by ref, so the list whose flags are cleared may be a
		/// different one.
		/// </summary>
		private void HandleAccountsReplacing(ScriptibleEntity sender, ref EntitySet<AccessAccountDomain> entities, string propertyName)
		{
			var pending = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
				this.ChangeHandler.HandleAccountsReplacing(this, ref entities, pending, ref result);
			if ((pending.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseDocumentBatchRef(sender, ref pending, propertyName, out handled);
				foreach (var entity in pending) entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// With a change handler set, the static ExtAccessAccountsFilter can veto this domain. When
		/// the filter returns false, the handler is skipped and pending stays empty, so nothing is
		/// raised. Without a change handler the filter is never consulted.
		/// </summary>
		private void HandleAccountsRemoving(ScriptibleEntity sender, EntitySet<AccessAccountDomain> entities, string propertyName)
		{
			var pending = new List<AccessAccountDomain>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
			{
				if ((ExtAccessAccountsFilter != null) && !ExtAccessAccountsFilter(this))
					result = HandlingResult.Handled;
				else
					this.ChangeHandler.HandleAccountsRemoving(this, entities, pending, ref result);
			}
			if ((pending.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseDocumentBatch(sender, pending, propertyName, out handled);
				foreach (var entity in pending) entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same shape as HandleAccountsReplacing, reached from the ExtAccessAccounts setter instead
		/// of the AccessAccounts one.
		/// </summary>
		private void HandleAccountsAssigning(ScriptibleEntity sender, ref EntitySet<AccessAccountDomain> entities, string propertyName)
		{
			var pending = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
				this.ChangeHandler.HandleAccountsAssigning(this, ref entities, pending, ref result);
			if ((pending.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseDocumentBatchRef(sender, ref pending, propertyName, out handled);
				foreach (var entity in pending) entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Counterpart of HandleAccountsLoading for AccessSecurityDomain2 links, announced through
		/// RaiseLinkBatch instead of RaiseDocumentBatch.
		/// </summary>
		private void HandleFoldersLoading(ScriptibleEntity sender, EntitySet<AccessSecurityDomain2> entities, string propertyName)
		{
			var pending = new List<AccessSecurityDomain2>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
			{
				this.ChangeHandler.HandleFoldersLoading(this, entities, pending, ref result);
			}
			if ((pending.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseLinkBatch(sender, pending, propertyName, out handled);
				foreach (var entity in pending) entity.IsDataInitializing = false;
			}
		}

		private void HandleFoldersReplacing(ScriptibleEntity sender, ref EntitySet<AccessSecurityDomain2> entities, string propertyName)
		{
			var pending = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
				this.ChangeHandler.HandleFoldersReplacing(this, ref entities, pending, ref result);
			if ((pending.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseLinkBatchRef(sender, ref pending, propertyName, out handled);
				foreach (var entity in pending) entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same veto as HandleAccountsRemoving, using ExtAccessDomainsFilter, for the
		/// ExtAccessDomains load.
		/// </summary>
		private void HandleFoldersRemoving(ScriptibleEntity sender, EntitySet<AccessSecurityDomain2> entities, string propertyName)
		{
			var pending = new List<AccessSecurityDomain2>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
			{
				if ((ExtAccessDomainsFilter != null) && !ExtAccessDomainsFilter(this))
					result = HandlingResult.Handled;
				else
					this.ChangeHandler.HandleFoldersRemoving(this, entities, pending, ref result);
			}
			if ((pending.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseLinkBatch(sender, pending, propertyName, out handled);
				foreach (var entity in pending) entity.IsDataInitializing = false;
			}
		}

		private void HandleFoldersAssigning(ScriptibleEntity sender, ref EntitySet<AccessSecurityDomain2> entities, string propertyName)
		{
			var pending = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
				this.ChangeHandler.HandleFoldersAssigning(this, ref entities, pending, ref result);
			if ((pending.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseLinkBatchRef(sender, ref pending, propertyName, out handled);
				foreach (var entity in pending) entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Child domains are announced through the RaiseRecordType40 events, the same family that
		/// OnCreated uses for a single new entity.
		/// </summary>
		private void HandleSitesLoading(ScriptibleEntity sender, EntitySet<SecurityDomain2> entities, string propertyName)
		{
			var pending = new List<SecurityDomain2>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
			{
				this.ChangeHandler.HandleSitesLoading(this, entities, pending, ref result);
			}
			if ((pending.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType40List(sender, pending, propertyName, out handled);
				foreach (var entity in pending) entity.IsDataInitializing = false;
			}
		}

		private void HandleSitesReplacing(ScriptibleEntity sender, ref EntitySet<SecurityDomain2> entities, string propertyName)
		{
			var pending = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
				this.ChangeHandler.HandleSitesReplacing(this, ref entities, pending, ref result);
			if ((pending.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType40RefList(sender, ref pending, propertyName, out handled);
				foreach (var entity in pending) entity.IsDataInitializing = false;
			}
		}

		#endregion
		
		#region Column Mapped Properties
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "GroupID")]
		public override string Id
		{
			get
			{
				return this._id;
			}
			// String inequality compares by value, so assigning an equal string raises no events.
			// The changing event fires before the field is written and the changed event after it,
			// so a PropertyChanging listener still sees the old value.
			set
			{
				if ((this._id != value))
				{
					this.OnPropertyChanging();
					this._id = value;
					this.OnPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "StorageID")]
		public override string DomainName
		{
			get
			{
				return this._domainName;
			}
			set
			{
				if ((this._domainName != value))
				{
					this.OnPropertyChanging();
					this._domainName = value;
					this.OnPropertyChanged("DomainName");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "ParentID")]
		public override string Protocol
		{
			get
			{
				return this._protocol;
			}
			set
			{
				// Like the other mapped setters, this one raises PropertyChanging and
				// PropertyChanged.
				if ((this._protocol != value))
				{
					this.OnPropertyChanging();
					this._protocol = value;
					this.OnPropertyChanged("Protocol");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "InheritParentKey")]
		public override bool IsEnabled
		{
			get
			{
				return this._isEnabled;
			}
			set
			{
				if ((this._isEnabled != value))
				{
					this.OnPropertyChanging();
					this._isEnabled = value;
					this.OnPropertyChanged("IsEnabled");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsDataRecovered")]
		public override bool IsLocked
		{
			get
			{
				return this._isLocked;
			}
			set
			{
				if ((this._isLocked != value))
				{
					this.OnPropertyChanging();
					this._isLocked = value;
					this.OnPropertyChanged("IsLocked");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "NameOfUser")]
		public override string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				if ((this._name != value))
				{
					this.OnPropertyChanging();
					this._name = value;
					this.OnPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "DomainLabel")]
		public override string Description
		{
			get
			{
				return this._description;
			}
			set
			{
				if ((this._description != value))
				{
					this.OnPropertyChanging();
					this._description = value;
					this.OnPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "GroupData")]
		public override string Notes
		{
			get
			{
				return this._notes;
			}
			set
			{
				if ((this._notes != value))
				{
					this.OnPropertyChanging();
					this._notes = value;
					this.OnPropertyChanged("Notes");
				}
			}
		}

		/// <summary>
		/// Assigning false lets the next TriggerLoad run LoadCallback again.
		/// </summary>
		public bool IsInitialized {
			get { return this._isInitialized; }
			set { this._isInitialized = value; }
		}

		/// <summary>
		/// Returns true whenever a callback is set, even if it already ran, and false only when
		/// none is set. The flag is written only after the callback returns, so a callback that
		/// throws leaves the entity uninitialized and the next call runs it again.
		/// </summary>
		public bool TriggerLoad()
		{
			if (LoadCallback != null)
			{
				if (!this._isInitialized) {
					LoadCallback(this);
					_isInitialized = true;
				}
				return true;
			}

			return false;
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsDefaultDomain")]
		public override System.Nullable<bool> IsTrusted
		{
			get
			{
				return this._isTrusted;
			}
			set
			{
				// Lifted comparison on a nullable: null against null counts as equal and raises
				// nothing, while null against false counts as a change.
				if ((this._isTrusted != value))
				{
					this.OnPropertyChanging();
					this._isTrusted = value;
					this.OnPropertyChanged("IsTrusted");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "LastKeyLoaded")]
		public override System.Nullable<System.DateTime> LastModified
		{
			get
			{
				return this._lastModified;
			}
			set
			{
				// Same lifted comparison. Two equal DateTime values, or two nulls, raise no
				// events.
				if ((this._lastModified != value))
				{
					this.OnPropertyChanging();
					this._lastModified = value;
					this.OnPropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "PwdString")]
		public override string Comment
		{
			get
			{
				return this._comment;
			}
			set
			{
				if ((this._comment != value))
				{
					this.OnPropertyChanging();
					this._comment = value;
					this.OnPropertyChanged("Comment");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "SessionExpireTime")]
		public override System.Nullable<int> Port
		{
			get
			{
				return this._port;
			}
			set
			{
				if ((this._port != value))
				{
					this.OnPropertyChanging();
					this._port = value;
					this.OnPropertyChanged("Port");
				}
			}
		}
		#endregion
		
		#region Parent Properties
		
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2 ParentSecurityDomain
		{
			get
			{
				// No reference means no parent was set. A reference whose target was collected
				// also reads as null.
				if ((this._parentSecurityDomainRef == null))
					return null;
				return this._parentSecurityDomainRef.Target as SecurityDomain2;
			}
			set
			{
				// A change happens in three cases: there is no reference and the value is
				// non-null; a reference is held and the value is null; or a reference is held and
				// its target differs from the value. A collected target reads null, so any
				// non-null value then counts as different, and assigning null over a collected
				// reference still raises both events.
				if (((this._parentSecurityDomainRef == null) 
							&& (value != null)) 
							|| ((this._parentSecurityDomainRef != null) 
							&& ((value == null) 
							|| (this._parentSecurityDomainRef.Target as SecurityDomain2 != value))))
				{
					this.OnPropertyChanging();
					// A new WeakReference is made per assignment. Null stores no reference at all,
					// so the getter returns early.
					this._parentSecurityDomainRef = (((value != null) 
								? new System.WeakReference(value) 
								: null));
					this.OnPropertyChanged("ParentSecurityDomain");
				}
			}
		}

		/// <summary>
		/// Base-class view of the domain parent; the storage parent is exposed separately through
		/// Tree.
		/// </summary>
		public override GarreLix.FileSystem.Data.FileSystemVShellDB.SiteEntityBase Parent {
			get { return this.ParentSecurityDomain; }
		}
		
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorage ParentRecord
		{
			get
			{
				if ((this._parentRecordRef == null))
					return null;
				return this._parentRecordRef.Target as SecurityStorage;
			}
			// Same three-case change test and weak storage as ParentSecurityDomain.
			set
			{
				if (((this._parentRecordRef == null) 
							&& (value != null)) 
							|| ((this._parentRecordRef != null) 
							&& ((value == null) 
							|| (this._parentRecordRef.Target as SecurityStorage != value))))
				{
					this.OnPropertyChanging();
					this._parentRecordRef = (((value != null) 
								? new System.WeakReference(value) 
								: null));
					this.OnPropertyChanged("ParentRecord");
				}
			}
		}

		public override GarreLix.FileSystem.Data.FileSystemVShellDB.StoreBase Tree {
			get { return this.ParentRecord; }
		}
		#endregion
		#region Child Properties
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessAccountDomain")]       public EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain> AccessAccounts
		{
			get
			{
				if ((this._accessAccountsLoaded == false))
				{
					this._accessAccountsLoaded = true;
					// The first read keeps the set built in the constructor, so adds and removes
					// on it run AttachAccessAccount or DetachAccessAccount. The change handler
					// then fills it.
					// The same property-name string is passed on every load and replace path for
					// this collection. The batch events identify the collection by it, so keep
					// these call sites in step.
					this.HandleAccountsLoading(this, _accessAccounts, "__253591882");
				}
				else if (AccessAccountsStale)
				    this.HandleAccountsLoading(this, _accessAccounts, "__253591882");             
				// Stale is cleared on every read, whether or not a reload ran, so setting it once
				// causes exactly one extra reload.
				this.AccessAccountsStale = false;
				return this._accessAccounts;
			}
			set
			{
				// Assigning null empties the set, which runs DetachAccessAccount for each member.
				// It also clears Loaded, so the next read runs the loading handler again.
				if ((value == null))
				{
					_accessAccountsLoaded = false;
					this._accessAccounts.Clear();
				}
				else
				{
					// Only the first non-null assignment over the entity's lifetime passes through
					// HandleAccountsReplacing; later ones go straight to Assign. The Assigned flag
					// is never reset, not even by assigning null.
					if ((_accessAccountsAssigned == false))
					{
						this._accessAccountsAssigned = true;
						HandleAccountsReplacing(this, ref value, "__253591882");
					}
					// Assign clears the set and adds each entity from value, so the detach and
					// attach callbacks run for the old and new members.
					this._accessAccounts.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Raises changing on this domain and points the link's Account2 back here, so both ends of
		/// the relation stay in step. DetachAccessAccount undoes this by nulling it.
		/// </summary>
		private void AttachAccessAccount(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain entity)
		{
			this.OnPropertyChanging();
			entity.Account2 = this;
		}
		
		private void DetachAccessAccount(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain entity)
		{
			this.OnPropertyChanging();
			entity.Account2 = null;
		}

		/// <summary>
		/// Rebuilds when no cache exists, when its length differs from AccessAccounts.Count, or
		/// when AccountsDirty is set. Reading AccessAccounts in this test can itself run the first
		/// load. Deleted links and links without a Group are left out: with three links of which
		/// one is deleted, the array holds two, its length differs from the count of three, and the
		/// next read rebuilds again.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccount[] Accounts
		{
			get
			{
				if (((_accountsCache == null) 
							|| ((AccessAccounts != null) 
							&& (_accountsCache.Length != this.AccessAccounts.Count)))
							|| (AccountsDirty == true))
				{
					var __class576 = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccount>();
					if ((AccessAccounts != null))
					{
						// Marking the set stale makes the foreach's own read of AccessAccounts run
						// the loading handler again, so the array is built from freshly loaded
						// links. That read also clears the flag.
						AccessAccountsStale = true;
						foreach (var _class1024 in AccessAccounts)
						{
							if (((_class1024.Group != null)
										 && (_class1024.IsDeleted == false)))
								__class576.Add(_class1024.Group);

						}
					}
					_accountsCache = __class576.ToArray();
					AccountsDirty = false;
				}
				return _accountsCache;
			}
			// Only null has an effect: it drops the cache so the next read rebuilds it. Any other
			// array is ignored.
			set
			{
				if (value == null)
					_accountsCache = null;
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Ext_AccessAccountDomain")]       public EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain> ExtAccessAccounts
		{
			get
			{
				if ((this._extAccessAccountsLoaded == false))
				{
					this._extAccessAccountsLoaded = true;
					// The first read and each stale read go through the removing handler, so
					// ExtAccessAccountsFilter can stop the change handler from filling this set.
					this.HandleAccountsRemoving(this, _extAccessAccounts, "__2042423594");
				}
				else if (ExtAccessAccountsStale)
				    this.HandleAccountsRemoving(this, _extAccessAccounts, "__2042423594");             
				this.ExtAccessAccountsStale = false;
				return this._extAccessAccounts;
			}
			set
			{
				if ((value == null))
				{
					_extAccessAccountsLoaded = false;
					this._extAccessAccounts.Clear();
				}
				else
				{
					if ((_extAccessAccountsAssigned == false))
					{
						this._extAccessAccountsAssigned = true;
						// The first non-null assignment goes through the assigning handler; as
						// with AccessAccounts, later ones only call Assign.
						HandleAccountsAssigning(this, ref value, "__2042423594");
					}
					this._extAccessAccounts.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// The Ext sets keep no back-reference on the link. Attaching or detaching only raises
		/// PropertyChanging on this domain.
		/// </summary>
		private void AttachExtAccessAccount(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain entity)
		{
			this.OnPropertyChanging();
		}
		
		private void DetachExtAccessAccount(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain entity)
		{
			this.OnPropertyChanging();
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessSecurityDomain")]       public EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2> AccessDomains
		{
			get
			{
				if ((this._accessDomainsLoaded == false))
				{
					this._accessDomainsLoaded = true;
					// Loads through HandleFoldersLoading, with the same Loaded, Stale and Assigned
					// rules as AccessAccounts.
					this.HandleFoldersLoading(this, _accessDomains, "__994720292");
				}
				else if (AccessDomainsStale)
				    this.HandleFoldersLoading(this, _accessDomains, "__994720292");              
				this.AccessDomainsStale = false;
				return this._accessDomains;
			}
			set
			{
				if ((value == null))
				{
					_accessDomainsLoaded = false;
					this._accessDomains.Clear();
				}
				else
				{
					if ((_accessDomainsAssigned == false))
					{
						this._accessDomainsAssigned = true;
						HandleFoldersReplacing(this, ref value, "__994720292");
					}
					this._accessDomains.Assign(value);
				}
			}
		}

		/// <summary>
		/// Sets the link's Child back to this domain, the counterpart of Account2 on the account
		/// links.
		/// </summary>
		private void AttachAccessDomain(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2 entity)
		{
			this.OnPropertyChanging();
			entity.Child = this;
		}
		
		private void DetachAccessDomain(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2 entity)
		{
			this.OnPropertyChanging();
			entity.Child = null;
		}

		/// <summary>
		/// Same rebuild rule as Accounts, over AccessDomains, keeping each non-deleted link's
		/// Parent record.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord[] Groups
		{
			get
			{
				if (((_groupsCache == null) 
							|| ((AccessDomains != null) 
							&& (_groupsCache.Length != this.AccessDomains.Count)))
							|| (GroupsDirty == true))
				{
					var __class576 = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord>();
					if ((AccessDomains != null))
					{
						// As in Accounts, this forces the loop's read of AccessDomains to reload
						// the links before the array is built.
						AccessDomainsStale = true;
						foreach (var _class1024 in AccessDomains)
						{
							if (((_class1024.Parent != null)
										 && (_class1024.IsDeleted == false)))
								__class576.Add(_class1024.Parent);
						}
					}
					_groupsCache = __class576.ToArray();
					GroupsDirty = false;
				}
				return _groupsCache;
			}
			set
			{
				if ((value == null))
					_groupsCache = null;
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Ext_AccessSecurityDomain")]       public EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2> ExtAccessDomains
		{
			get
			{
				if ((this._extAccessDomainsLoaded == false))
				{
					this._extAccessDomainsLoaded = true;
					// Goes through the removing handler, so ExtAccessDomainsFilter can veto the
					// change handler for this domain.
					this.HandleFoldersRemoving(this, _extAccessDomains, "__366987534");
				}
				else if (ExtAccessDomainsStale)
				    this.HandleFoldersRemoving(this, _extAccessDomains, "__366987534");              
				this.ExtAccessDomainsStale = false;
				return this._extAccessDomains;
			}
			set
			{
				if ((value == null))
				{
					_extAccessDomainsLoaded = false;
					this._extAccessDomains.Clear();
				}
				else
				{
					if ((_extAccessDomainsAssigned == false))
					{
						this._extAccessDomainsAssigned = true;
						HandleFoldersAssigning(this, ref value, "__366987534");
					}
					this._extAccessDomains.Assign(value);
				}
			}
		}
		
		private void AttachExtAccessDomain(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2 entity)
		{
			this.OnPropertyChanging();
		}
		
		private void DetachExtAccessDomain(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2 entity)
		{
			this.OnPropertyChanging();
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SecurityDomain")]       public EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2> DomainChildren
		{
			get
			{
				if ((this._domainChildrenLoaded == false))
				{
					this._domainChildrenLoaded = true;
					// Child domains load through HandleSitesLoading; no static filter applies on
					// this path.
					this.HandleSitesLoading(this, _domainChildren, "_752929321");
				}
				else if (DomainChildrenStale)
				    this.HandleSitesLoading(this, _domainChildren, "_752929321");               
				this.DomainChildrenStale = false;
				return this._domainChildren;
			}
			set
			{
				if ((value == null))
				{
					_domainChildrenLoaded = false;
					this._domainChildren.Clear();
				}
				else
				{
					if ((_domainChildrenAssigned == false))
					{
						this._domainChildrenAssigned = true;
						HandleSitesReplacing(this, ref value, "_752929321");
					}
					this._domainChildren.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Adding a domain to this set sets that child's ParentSecurityDomain, so the child's weak
		/// parent link follows its membership here. DetachDomainChild clears it on removal.
		/// </summary>
		private void AttachDomainChild(global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2 entity)
		{
			this.OnPropertyChanging();
			entity.ParentSecurityDomain = this;
		}
		
		private void DetachDomainChild(global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2 entity)
		{
			this.OnPropertyChanging();
			entity.ParentSecurityDomain = null;
		}

		/// <summary>
		/// Puts the domain parent before the storage parent and leaves out any that is null or
		/// collected. With neither set, the result is an empty array, which is cached like any
		/// other result.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._parentsCache == null))
				{
					var __class576 = new global::System.Collections.Generic.List<ScriptibleEntity>();
					if ((ParentSecurityDomain != null)) __class576.Add(ParentSecurityDomain);
					if ((ParentRecord != null)) __class576.Add(ParentRecord);
					_parentsCache = __class576.ToArray();
				}
				return _parentsCache;
			}
			set
			{
				if ((value == null))
					_parentsCache = null;
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				// Reading each of the five collection properties can run its loading handler, so
				// the first read of Children loads every child set. The entries follow the order
				// AccessAccounts, ExtAccessAccounts, AccessDomains, ExtAccessDomains,
				// DomainChildren.
				if ((this._childrenCache == null))
				{
					var iLst = new global::System.Collections.Generic.List<ScriptibleEntity>();
					foreach (var _class1024 in AccessAccounts) {
						var __class1024 = _class1024 as ScriptibleEntity;
						iLst.Add(__class1024);
					}
					foreach (var _class1024 in ExtAccessAccounts) {
						var __class1024 = _class1024 as ScriptibleEntity;
						iLst.Add(__class1024);
					}
					foreach (var _class1024 in AccessDomains) {
						var __class1024 = _class1024 as ScriptibleEntity;
						iLst.Add(__class1024);
					}
					foreach (var _class1024 in ExtAccessDomains) {
						var __class1024 = _class1024 as ScriptibleEntity;
						iLst.Add(__class1024);
					}
					foreach (var _class1024 in DomainChildren) iLst.Add(_class1024);
					this._childrenCache = iLst.ToArray();
				}
				return _childrenCache;
			}
			set
			{
				if ((value == null))
					_childrenCache = null;
			}
		}
		#endregion
		
		#region Parent Removal
		public override void DetachFromParents()
		{
			// Removing this domain from the parent's DomainChildren runs DetachDomainChild there,
			// which already nulls ParentSecurityDomain, so the explicit null after it finds no
			// change and raises nothing. The parent is read once, before Remove, and reading its
			// DomainChildren may first run the parent's loading handler.
			if ((ParentSecurityDomain != null))
			{
				ParentSecurityDomain.DomainChildren.Remove(this);
				this.ParentSecurityDomain = null;
			}
			// The storage parent is cleared explicitly after this domain is removed from its
			// DomainRecords.
			if ((ParentRecord != null))
			{
				ParentRecord.DomainRecords.Remove(this);
				this.ParentRecord = null;
			}
		}
		#endregion

		private global::System.WeakReference _copyCacheRef = null;

		/// <summary>
		/// Weakly holds the copy made for this domain during a parent's CopyInto, so a domain
		/// reached from several parents is copied only once. The setter wraps even null, which then
		/// reads back as null.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain CopyCache 
		{
			get 
			{ 
				if (this._copyCacheRef == null) return null;
				return this._copyCacheRef.Target as global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain;
			}
			set 
			{
				_copyCacheRef = new WeakReference(value);  
			}
		}

		/// <summary>
		/// Builds a fresh SecurityDomain and fills it through CopyInto, which also attaches it to
		/// the context's PermissionTable.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain CreateCopy(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext context, bool keepLinks)
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain copy = new GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain();
			CopyInto(context, copy, keepLinks);
			return copy;
		}

		/// <summary>
		/// Copies the base state and each mapped scalar, then the AccessAccounts, AccessDomains and
		/// DomainChildren sets; the two Ext sets are not copied. Children are copied recursively
		/// through their own CreateCopy or CreateRecord, with the same context and keepLinks.
		/// </summary>
		public void CopyInto(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext context, global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain target, bool keepLinks)
		{
			CopyBaseStateTo(target);
			target.Id = this.Id;
			target.DomainName = this.DomainName;
			target.Protocol = this.Protocol;
			target.IsEnabled = this.IsEnabled;
			target.IsLocked = this.IsLocked;
			target.Name = this.Name;
			target.Description = this.Description;
			target.Notes = this.Notes;
			target.IsTrusted = this.IsTrusted;
			target.LastModified = this.LastModified;
			target.Comment = this.Comment;
			target.Port = this.Port;
			// Each loop walks an array snapshot rather than the live set, so detaching a child
			// inside the loop cannot change what is being walked.
			var arrchkd1 = this.AccessAccounts.ToArray();
			foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain class1024 in arrchkd1)
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain2 childXML;
				// A child reached through several parents is copied on its first visit, and its
				// stored copy is reused afterwards, so the copied graph shares it the same way the
				// source does.
				if (!class1024.IsVisited) {
					childXML = class1024.CreateCopy(context, keepLinks);
					class1024.Snapshot = childXML; class1024.IsVisited = true;
				} else childXML = class1024.Snapshot;
				target.AccessAccounts.Add(childXML);
				class1024.visitCount += 1;
				// The child's own counter is compared with its own Parents.Length. With keepLinks
				// false, the child is detached once every one of its parents has copied it.
				if (((keepLinks == false) 
							&& (class1024.visitCount == class1024.Parents.Length)))
				    class1024.DetachFromParents();
			}
			// Links are copied with CreateRecord and remembered in Record, following the same
			// visit and detach rules as the account links.
			var arrchkd2 = this.AccessDomains.ToArray();
			foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain2 class1024 in arrchkd2)
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain childXML;
				if (!class1024.IsVisited) {
					childXML = class1024.CreateRecord(context, keepLinks);
					class1024.Record = childXML; class1024.IsVisited = true;
				} else childXML = class1024.Record;
				target.AccessDomains.Add(childXML);
				class1024.visitCount += 1;
				// Example: a link under two parents. The first parent's copy creates it, giving
				// visitCount 1 of 2, so it stays linked. The second parent reuses it, the count
				// reaches 2 and equals Parents.Length, so it is detached.
				if (((keepLinks == false) 
							&& (class1024.visitCount == class1024.Parents.Length)))
				    class1024.DetachFromParents();
			}
			// DetachFromParents on a child domain removes it from this DomainChildren, so the
			// array snapshot is what keeps this loop valid while children are detached.
			var arrchkd3 = this.DomainChildren.ToArray();
			foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2 class1024 in arrchkd3)
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain childXML;
				if (!class1024.IsVisited) {
					childXML = class1024.CreateCopy(context, keepLinks);
					class1024.CopyCache = childXML; class1024.IsVisited = true;
				} else childXML = class1024.CopyCache;
				target.DomainChildren.Add(childXML);
				class1024.visitCount += 1;
				if (((keepLinks == false) 
							&& (class1024.visitCount == class1024.Parents.Length)))
				    class1024.DetachFromParents();
			}
			// The target is attached only after its scalars and all three copied child sets are
			// filled.
			context.PermissionTable.Attach(target);
		}
	}
}
