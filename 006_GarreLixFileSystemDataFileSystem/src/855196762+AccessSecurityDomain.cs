/*
 * Maps one row of the Access.[SecurityDomain] table to a LINQ to SQL entity, with change
 * notification, two foreign-key references and five child collections. The parent SecurityDomain
 * is reached through the Protocol key and the SecurityStorage2 record through the DomainName key.
 * Each child collection is filled lazily on its first read: a Load method asks ChangeHandler for
 * changed items and, when there are any, raises a batch event through FileSystemVShellDataContext.
 * Parents and Children cache their arrays until null is assigned. CopyInto builds a
 * SecurityDomain2 copy, using per-item visited flags and visit counts so that an item shared by
 * several parents is copied once. ChangeDispatcher gives empty virtual hooks that subclasses
 * override.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Property names do not match their column names (Protocol is stored in ParentID, DomainName
	/// in StorageID, and so on), so SQL and mapping work must go by the ColumnAttribute names.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[SecurityDomain]")]
	public class SecurityDomain : SiteEntityBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging
		/// event, so handlers of that event are never told which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _id;
		
		/// <summary>
		/// A deferred-load column; reading Value loads it on first use. It holds the key that links
		/// this row to ParentRecord.StoreId.
		/// </summary>
		private System.Data.Linq.Link<string> _domainName;
		
		/// <summary>
		/// Holds the Id of the parent SecurityDomain, matching the ThisKey of the
		/// ParentSecurityDomain association.
		/// </summary>
		private System.Data.Linq.Link<string> _protocol;

		private bool _isEnabled;
		
		private bool _isLocked;
		
		private string _name;
		
		private string _description;
		
		/// <summary>
		/// Deferred like _domainName; IsInitialized reports whether it has been loaded or assigned
		/// yet.
		/// </summary>
		private System.Data.Linq.Link<string> _notes;
		
		private System.Nullable<bool> _isTrusted;
		
		private System.Nullable<System.DateTime> _lastModified;
		
		private string _comment;
		
		private System.Nullable<int> _port;
		
		private EntityRef<SecurityDomain> _parentSecurityDomain;
		
		private EntityRef<SecurityStorage2> _parentRecord;
		
		/// <summary>
		/// Each set is built in the constructor with attach and detach callbacks, which run
		/// whenever an item is added to or removed from the set.
		/// </summary>
		private EntitySet<AccessAccountDomain2> _accessAccounts;

		private EntitySet<AccessAccountDomain2> _extAccessAccounts;
		
		private EntitySet<AccessSecurityDomain> _accessDomains;

		private EntitySet<AccessSecurityDomain> _extAccessDomains;

		private EntitySet<SecurityDomain> _domainChildren;

		
    
		#region Extensibility Method Definitions
		/// <summary>
		/// Runs as the last step of the constructor, so the data context event sees an entity whose
		/// child sets already exist.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType41Single(this);
		}

        /// <summary>
        /// Passes the set and an empty list to ChangeHandler.HandleRulesChanging, which may put
        /// items into the list. If it does, they go to RaiseShareBatch under setName and then have
        /// IsDataInitializing cleared. With no handler, the list stays empty and nothing is raised.
        /// </summary>
        void LoadAccessAccounts(ScriptibleEntity sender, EntitySet<AccessAccountDomain2> entitySet, string setName)
        {
            List<AccessAccountDomain2> changes = new List<AccessAccountDomain2>();
            // Starts as UnHandled, so the value stays UnHandled when no handler is attached.
            HandlingResult status = HandlingResult.UnHandled;
            if (this.ChangeHandler != null)
                this.ChangeHandler.HandleRulesChanging(this, entitySet, changes, ref status);
		    if (status != HandlingResult.Handled)
            {
                var values = new List<AccessAccountDomain2>(entitySet);
		    }
            // An empty list skips the batch event entirely; only items the handler reported are
            // touched.
            if (changes.Count > 0)
            {
                Boolean handled = default(Boolean);
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseShareBatch(this, changes, setName, out handled);
                // The flag is cleared only after the batch event returns, so handlers of that
                // event still see these items as initializing.
                foreach (var item in changes)
                    item.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same flow as LoadAccessAccounts, except that the handler hook called is
        /// HandleRulesChanged.
        /// </summary>
        void LoadExtAccessAccounts(ScriptibleEntity sender, EntitySet<AccessAccountDomain2> entitySet, string setName)
        {
            List<AccessAccountDomain2> changes = new List<AccessAccountDomain2>();
            HandlingResult status = HandlingResult.UnHandled;
            if (this.ChangeHandler != null)
		        this.ChangeHandler.HandleRulesChanged(this, entitySet, changes, ref status);
		    if (status != HandlingResult.Handled)
            {
                var values = new List<AccessAccountDomain2>(entitySet);
		    }
		    if (changes.Count > 0)
            {
                Boolean handled = default(Boolean);
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseShareBatch(this, changes, setName, out handled);
                foreach (var item in changes)
                    item.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same flow for AccessSecurityDomain items, using HandleBindingsChanging and raising
        /// RaiseLockBatch rather than RaiseShareBatch.
        /// </summary>
        void LoadAccessDomains(ScriptibleEntity sender, EntitySet<AccessSecurityDomain> entitySet, string setName)
        {
            List<AccessSecurityDomain> changes = new List<AccessSecurityDomain>();
            HandlingResult status = HandlingResult.UnHandled;
            if (this.ChangeHandler != null)
		        this.ChangeHandler.HandleBindingsChanging(this, entitySet, changes, ref status);
		    if (status != HandlingResult.Handled)
            {
                var values = new List<AccessSecurityDomain>(entitySet);
		    }
		    if (changes.Count > 0)
            {
                bool handled = default(Boolean);
                FileSystemVShellDataContext.RaiseLockBatch(this, changes, setName, out handled);
                foreach (var item in changes)
                    item.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same as LoadAccessDomains, but the hook called is HandleBindingsChanged.
        /// </summary>
        void LoadExtAccessDomains(ScriptibleEntity sender, EntitySet<AccessSecurityDomain> entitySet, string setName)
        {
            List<AccessSecurityDomain> changes = new List<AccessSecurityDomain>();
            HandlingResult status = HandlingResult.UnHandled;
            if (this.ChangeHandler != null)
                this.ChangeHandler.HandleBindingsChanged(this, entitySet, changes, ref status);
            if (status != HandlingResult.Handled)
            {
                var values = new List<AccessSecurityDomain>(entitySet);
            }
            if (changes.Count > 0)
            {
                bool handled = default(Boolean);
                FileSystemVShellDataContext.RaiseLockBatch(this, changes, setName, out handled);
                foreach (var item in changes)
                    item.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same flow for child domains, using HandleSitesChanging and raising
        /// RaiseRecordType41List.
        /// </summary>
        void LoadDomainChildren(ScriptibleEntity sender, EntitySet<SecurityDomain> entitySet, string setName)
        {
            List<SecurityDomain> changes = new List<SecurityDomain>();
            HandlingResult status = HandlingResult.UnHandled;
            if (this.ChangeHandler != null)
                this.ChangeHandler.HandleSitesChanging(this, entitySet, changes, ref status);
            if (status != HandlingResult.Handled)
            {
                var values = new List<SecurityDomain>(entitySet);
            }
            if (changes.Count > 0)
            {
                bool handled = default(Boolean);
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseRecordType41List(this, changes, setName, out handled);
                foreach (var item in changes)
                    item.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Returns false whatever the mapped IsLocked column holds.
        /// </summary>
        public bool IsLocked2
        {
            get
            {
				return false;
            }
        }

		#endregion
		

		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;


		/// <summary>
		/// Raised before every value change, always with the shared empty-name arguments.
		/// </summary>
		protected virtual void OnPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after a change with the real property name; a new args object is made on each
		/// call.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        /// <summary>
        /// Returns the Id text itself; Id must be set before this is read.
        /// </summary>
        public override string EntityKey { get { return this.Id.ToString(); } }

        /// <summary>
        /// When left null, every Load method skips the handler, no changes are found and no batch
        /// events are raised.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.AssociationListener ChangeHandler = null;

        public object CachedValue = null;

        /// <summary>
        /// Each loaded flag is set to true before its Load method runs, so a read of the same
        /// collection made during the load returns the set instead of loading again.
        /// </summary>
        public bool accessAccountsLoaded = false;

        /// <summary>
        /// Read only by the Accounts getter's condition; GroupsDirty plays the same part for
        /// Groups.
        /// </summary>
        public bool AccountsDirty = false;

        public bool extAccessAccountsLoaded = false;

        public bool accessDomainsLoaded = false;

        public bool GroupsDirty = false;

        public bool extAccessDomainsLoaded = false;

        public bool domainChildrenLoaded = false;

        /// <summary>
        /// Filled on the first read of Parents or Children and kept until null is assigned to that
        /// property.
        /// </summary>
        private ScriptibleEntity[] parentsCache = null;

        private ScriptibleEntity[] childrenCache = null;
#region Constructors

        /// <summary>
        /// Starts both references as empty EntityRefs and wires each child set to its attach and
        /// detach callbacks.
        /// </summary>
        public SecurityDomain()
        {
            this._parentSecurityDomain = default(EntityRef<SecurityDomain>);
            this._parentRecord = default(EntityRef<SecurityStorage2>);
            this._accessAccounts = new EntitySet<AccessAccountDomain2>(new Action<AccessAccountDomain2>(this.attach_AccessAccounts), new Action<AccessAccountDomain2>(this.detach_AccessAccounts));
            this._extAccessAccounts = new EntitySet<AccessAccountDomain2>(new Action<AccessAccountDomain2>(this.attach_ExtAccessAccounts), new Action<AccessAccountDomain2>(this.detach_ExtAccessAccounts));
            this._accessDomains = new EntitySet<AccessSecurityDomain>(new Action<AccessSecurityDomain>(this.attach_AccessDomains), new Action<AccessSecurityDomain>(this.detach_AccessDomains));
            this._extAccessDomains = new EntitySet<AccessSecurityDomain>(new Action<AccessSecurityDomain>(this.attach_ExtAccessDomains), new Action<AccessSecurityDomain>(this.detach_ExtAccessDomains));
            this._domainChildren = new EntitySet<SecurityDomain>(new Action<SecurityDomain>(this.attach_DomainChildren), new Action<SecurityDomain>(this.detach_DomainChildren));
            this.OnCreated();
        }
#endregion

		
		/// <summary>
		/// Primary key, held as a string but mapped to a UniqueIdentifier column. Its value is
		/// copied into the children's keys when they are linked.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[GroupID]", Storage="_id", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string Id
		{
			get
			{
				return this._id;
			}
			set
			{
				// Equal values return early, so assigning the current Id raises no events.
				if ((this._id != value))
				{
					this.OnPropertyChanging();
					this._id = value;
					this.OnPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// The foreign key of ParentRecord. Once ParentRecord is loaded or assigned, it can only be
		/// changed by assigning ParentRecord.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[StorageID]", Storage="_domainName", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string DomainName
		{
			get
			{
				return this._domainName.Value;
			}
			set
			{
				if ((this._domainName.Value != value))
				{
					// While ParentRecord is loaded or assigned, the key cannot be changed here.
					// Change it through ParentRecord instead, which updates the reference and the
					// key together.
					if (this._parentRecord.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPropertyChanging();
					this._domainName.Value = value;
					this.OnPropertyChanged("DomainName");
				}
			}
		}
		
		/// <summary>
		/// The foreign key of ParentSecurityDomain. Unlike the other setters, it raises no change
		/// notifications, and it does not update the ParentSecurityDomain reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ParentID]", Storage="_protocol", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Protocol
		{
			get
			{
				return this._protocol.Value;
			}
			set
			{
				if ((this._protocol.Value != value))
				{
					// An update script is recorded only when a key value is already loaded or
					// assigned and the entity is persisted; a new entity just stores the value.
					if ((this._protocol.HasLoadedOrAssignedValue && IsPersisted))
					{
						// Single quotes are doubled in both values. For example, value a'b with Id
						// x gives Set ParentID=N'a''b' Where GroupID=N'x', and a null value writes
						// NULL. A null Id becomes an empty string.
						var updateScript = "\r\nUpdate [Access].[SecurityDomain] Set ParentID="
						                   + (value!=null? "N'" + value.ToString().Replace("'", "''") + "'" : "NULL") + "\r\n" 
							               +  "Where GroupID=N'" + (Id ?? String.Empty).Replace("'", "''") + "'\r\n";

                        // One slot per entity under a fixed key, so the latest assignment replaces
                        // any earlier script and only the final parent value is kept.
                        if (sqlScripts.ContainsKey("__909894591"))
                            sqlScripts["__909894591"] = updateScript;
                        else
                            sqlScripts.Add("__909894591", updateScript);
						
                        // Adds the entity to the shared AllEntities list at most once, however
                        // many times Protocol changes.
                        if (!ScriptibleEntity.AllEntities.Contains(((ScriptibleEntity)this)))
                            ScriptibleEntity.AllEntities.Add(((ScriptibleEntity)this));
					}
					// Stored whether or not a script was recorded.
					this._protocol.Value = value;
				}
			}
		}
		
		/// <summary>
		/// Both bool columns are NOT NULL, so a freshly constructed entity holds false until it is
		/// set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[InheritParentKey]", Storage="_isEnabled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[IsDataRecovered]", Storage="_isLocked", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
		
		/// <summary>
		/// NVarChar(120) NOT NULL: the setter does no length or null check, so these limits are
		/// left to the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[NameOfUser]", Storage="_name", DbType="NVarChar(120) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[DomainLabel]", Storage="_description", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
		
		/// <summary>
		/// UpdateCheck.Never keeps this Text column out of the optimistic concurrency check on
		/// update.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[GroupData]", Storage="_notes", DbType="Text NULL", UpdateCheck=UpdateCheck.Never)]
		public override string Notes
		{
			get
            {
                // The first read, while the value is not yet loaded, wraps the deferred load in
                // Changing and Changed events so listeners see the loaded value arrive. Later
                // reads raise nothing.
                if (!this._notes.HasLoadedOrAssignedValue)
                {
                    this.OnPropertyChanging();
                    string notes = this._notes.Value;
                    this.OnPropertyChanged("Notes");
                    return notes;
                }
                else
				    return this._notes.Value;
			}
			set
			{
				if ((this._notes.Value != value))
				{
					this.OnPropertyChanging();
					this._notes.Value = value;
					this.OnPropertyChanged("Notes");
				}
			}
		}
		
		/// <summary>
		/// True once Notes has been loaded or assigned; the setter ignores its value.
		/// </summary>
		public bool IsInitialized
		{
			get
			{
				return this._notes.HasLoadedOrAssignedValue;
			}
			set { }
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[IsDefaultDomain]", Storage="_isTrusted", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsTrusted
		{
			get
			{
				return this._isTrusted;
			}
			set
			{
				// A change from null to false counts as a change here, because lifted comparison
				// treats null as distinct from every value.
				if ((this._isTrusted != value))
				{
					this.OnPropertyChanging();
					this._isTrusted = value;
					this.OnPropertyChanged("IsTrusted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[LastKeyLoaded]", Storage="_lastModified", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<System.DateTime> LastModified
		{
			get
			{
				return this._lastModified;
			}
			set
			{
				if ((this._lastModified != value))
				{
					this.OnPropertyChanging();
					this._lastModified = value;
					this.OnPropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[PwdString]", Storage="_comment", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[SessionExpireTime]", Storage="_port", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
		
		/// <summary>
		/// Links this row's Protocol to the parent's Id. Assigning it keeps the parent's
		/// DomainChildren set and the Protocol key in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__537363708", Storage="_parentSecurityDomain", ThisKey="Protocol", OtherKey="Id", IsForeignKey=true)]
		public SecurityDomain ParentSecurityDomain
		{
			get
			{
				return this._parentSecurityDomain.Entity;
			}
			set
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain previousValue = this._parentSecurityDomain.Entity;
				if ((previousValue != value))
				{
					// The changing notification is raised on every change of the reference.
					this.OnPropertyChanging();
					// The reference is cleared before the old parent's set is changed. The Remove
					// runs detach_DomainChildren, which assigns null back here; because Entity is
					// already null, that inner call finds no change and returns instead of
					// looping.
					if ((previousValue != null))
					{
						this._parentSecurityDomain.Entity = null;
						previousValue.DomainChildren.Remove(this);
					}
					this._parentSecurityDomain.Entity = value;
					if ((value != null))
					{
						// Reading DomainChildren on the new parent may trigger its lazy load
						// first. The Add then runs attach_DomainChildren, which reassigns this
						// property; since Entity already equals value, that call does nothing.
						value.DomainChildren.Add(this);
						// Written straight to the field, which bypasses the Protocol setter, so no
						// update script is recorded for this change.
						this._protocol.Value = value.Id;
					}
					else
					{
						this._protocol.Value = default(string);
					}
					this.OnPropertyChanged("ParentSecurityDomain");
				}
			}
		}
		
		/// <summary>
		/// Gives the base type the parent SecurityDomain; it returns null when there is none.
		/// </summary>
		public override GarreLix.FileSystem.Data.FileSystemVShellDB.SiteEntityBase Parent
		{
			get
			{
				return this.ParentSecurityDomain;
			}
		}
		
		/// <summary>
		/// Links DomainName to StoreId on SecurityStorage2 and keeps its Entries set in step, using
		/// the same clear-first order as ParentSecurityDomain.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1906054435", Storage="_parentRecord", ThisKey="DomainName", OtherKey="StoreId", IsForeignKey=true)]
		public SecurityStorage2 ParentRecord
		{
			get
			{
				return this._parentRecord.Entity;
			}
			set
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorage2 previousValue = this._parentRecord.Entity;
				// Also proceeds when the reference was never loaded or assigned. So assigning null
				// to a new entity still runs and sets DomainName to null, which marks the
				// reference as assigned.
				if (((previousValue != value) 
							|| (this._parentRecord.HasLoadedOrAssignedValue == false)))
				{
					this.OnPropertyChanging();
					if ((previousValue != null))
					{
						this._parentRecord.Entity = null;
						previousValue.Entries.Remove(this);
					}
					this._parentRecord.Entity = value;
					if ((value != null))
					{
						value.Entries.Add(this);
						// Written to the field directly, because the DomainName setter would throw
						// once the reference has a value.
						this._domainName.Value = value.StoreId;
					}
					else
					{
						this._domainName.Value = default(string);
					}
					this.OnPropertyChanged("ParentRecord");
				}
			}
		}
		
		/// <summary>
		/// Exposes ParentRecord as the base type's Tree.
		/// </summary>
		public override GarreLix.FileSystem.Data.FileSystemVShellDB.StoreBase Tree
		{
			get
			{
				return this.ParentRecord;
			}
		}
		
        /// <summary>
        /// Items whose FolderName equals this Id; the first read runs LoadAccessAccounts.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1620562420", Storage="_accessAccounts", OtherKey="FolderName", ThisKey="Id")]
		public EntitySet<AccessAccountDomain2> AccessAccounts
		{
			get
			{
                if (!this.accessAccountsLoaded)
                {
                    this.accessAccountsLoaded = true;
                    this.LoadAccessAccounts(this, this._accessAccounts, "__253591882");
                }
                return this._accessAccounts;
			}
			set
			{
				// Assign replaces the contents, so the detach and attach callbacks run for the
				// items removed and added.
				this._accessAccounts.Assign(value);
			}
		}

		/// <summary>
		/// Adding an item points its Account2 back at this domain, and removing it sets Account2 to
		/// null.
		/// </summary>
		private void attach_AccessAccounts(AccessAccountDomain2 entity)
		{
			this.OnPropertyChanging();
			((AccessAccountDomain2)entity).Account2 = this;
		}
		
		private void detach_AccessAccounts(AccessAccountDomain2 entity)
		{
			this.OnPropertyChanging();
			((AccessAccountDomain2)entity).Account2 = null;
		}

        /// <summary>
        /// The loaded flag is reset before the loop, so the loop's read of AccessAccounts runs
        /// LoadAccessAccounts and the handler again. The condition's own read can trigger a load
        /// too. Only items that are not deleted and have a non-null Group are returned, as a new
        /// array on each call.
        /// </summary>
        public AccessAccount2[] Accounts
		{
			get
			{
                System.Collections.Generic.List<AccessAccount2> accounts = new System.Collections.Generic.List<AccessAccount2>();
                if (this.AccessAccounts != null
                    || this.AccountsDirty)
                {
                    this.accessAccountsLoaded = false;
                    foreach (AccessAccountDomain2 item in this.AccessAccounts)
                    {
                        if (item.Group != null
                                        &&
                                        item.IsDeleted == false)
                            accounts.Add(item.Group);
                    }
                }
                return accounts.ToArray();
			}
		}
		
		/// <summary>
		/// Carries no association mapping, so it holds only what is assigned or added to it; its
		/// first read still runs LoadExtAccessAccounts.
		/// </summary>
		public EntitySet<AccessAccountDomain2> ExtAccessAccounts
		{
			get
			{
                if (!this.extAccessAccountsLoaded)
                {
                    this.extAccessAccountsLoaded = true;
                    this.LoadExtAccessAccounts(this, this._extAccessAccounts, "__2042423594");
                }
				
                return this._extAccessAccounts;
			}
			set
			{
				this._extAccessAccounts.Assign(value);
			}
		}
		
		/// <summary>
		/// The Ext callbacks raise a changing event but set no back-reference on the item.
		/// </summary>
		private void attach_ExtAccessAccounts(AccessAccountDomain2 entity)
		{
			this.OnPropertyChanging();
		}
		
		private void detach_ExtAccessAccounts(AccessAccountDomain2 entity)
		{
			this.OnPropertyChanging();
		}
		
        /// <summary>
        /// Items whose GroupId equals this Id; adding one sets its Group to this domain, and
        /// removing it sets Group to null.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1840792579", Storage="_accessDomains", OtherKey="GroupId", ThisKey="Id")]
		public EntitySet<AccessSecurityDomain> AccessDomains
		{
			get
			{
                if (!this.accessDomainsLoaded)
                {
                    this.accessDomainsLoaded = true;
                    this.LoadAccessDomains(this, this._accessDomains, "__994720292");
                }
                return this._accessDomains;
			}
			set
			{
				this._accessDomains.Assign(value);
			}
		}
		
		private void attach_AccessDomains(AccessSecurityDomain entity)
		{
			this.OnPropertyChanging();
            ((AccessSecurityDomain)entity).Group = this;
		}
		
		private void detach_AccessDomains(AccessSecurityDomain entity)
		{
			this.OnPropertyChanging();
            ((AccessSecurityDomain)entity).Group = null;
		}
		
        /// <summary>
        /// Works like Accounts: it resets accessDomainsLoaded so the loop reloads, and it returns
        /// the Access of each non-deleted item that has one.
        /// </summary>
        public DocumentRecord[] Groups
		{
			get
			{
                System.Collections.Generic.List<DocumentRecord> groups = new System.Collections.Generic.List<DocumentRecord>();
                if (this.AccessDomains != null 
                    || this.GroupsDirty)
                {
                    this.accessDomainsLoaded = false;
                    foreach (AccessSecurityDomain item in this.AccessDomains)
                    {
                        if (item.Access != null
                                        &&
                                        item.IsDeleted == false)
                            groups.Add(item.Access);
                    }
                }
                return groups.ToArray();
			}
		}
		
		/// <summary>
		/// Unmapped like ExtAccessAccounts; its first read runs LoadExtAccessDomains.
		/// </summary>
		public EntitySet<AccessSecurityDomain> ExtAccessDomains
		{
			get
			{
                if (!this.extAccessDomainsLoaded)
                {
                    this.extAccessDomainsLoaded = true;
                    this.LoadExtAccessDomains(this, this._extAccessDomains, "__366987534");
                }
                return this._extAccessDomains;
			}
			set
			{
				this._extAccessDomains.Assign(value);
			}
		}
		
		private void attach_ExtAccessDomains(AccessSecurityDomain entity)
		{
			this.OnPropertyChanging();
		}
		
		private void detach_ExtAccessDomains(AccessSecurityDomain entity)
		{
			this.OnPropertyChanging();
		}
		
        /// <summary>
        /// Child domains whose Protocol equals this Id; the first read runs LoadDomainChildren.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="__865464874", Storage="_domainChildren", OtherKey="Protocol", ThisKey="Id")]
		public EntitySet<SecurityDomain> DomainChildren
		{
			get
			{
                if (!this.domainChildrenLoaded)
                {
                    this.domainChildrenLoaded = true;
                    this.LoadDomainChildren(this, this._domainChildren, "_752929321");
                }
                return this._domainChildren;
			}
			set
			{
				this._domainChildren.Assign(value);
			}
		}
		
		/// <summary>
		/// Setting the child's ParentSecurityDomain also writes this Id into the child's Protocol
		/// field.
		/// </summary>
		private void attach_DomainChildren(SecurityDomain entity)
		{
			this.OnPropertyChanging();
			((SecurityDomain)entity).ParentSecurityDomain = this;
		}
		
		private void detach_DomainChildren(SecurityDomain entity)
		{
			this.OnPropertyChanging();
			((SecurityDomain)entity).ParentSecurityDomain = null;
		}

        /// <summary>
        /// Holds the parent domain first and then ParentRecord, leaving out the ones that are null.
        /// Later changes to either reference are not seen until null is assigned here; a non-null
        /// value is ignored.
        /// </summary>
        public override GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
        {
            get
            {
                if (this.parentsCache == null)
                {
                    System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> parents =
                                new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
                    if (this.ParentSecurityDomain != null)
                        parents.Add(ParentSecurityDomain);
                    if (this.ParentRecord != null)
                        parents.Add(ParentRecord);
                    this.parentsCache = parents.ToArray();
                }
                return this.parentsCache;
            }
            set
            {
                if (value == null) this.parentsCache = null;
            }
        }
        /// <summary>
        /// Concatenates AccessAccounts, AccessDomains and DomainChildren in that order, running any
        /// pending lazy loads; the Ext sets are not included. Only assigning null clears the cache.
        /// </summary>
        public override GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Children
        {
            get
            {
                if (this.childrenCache == null)
                {
                    System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> children =
                                new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();

                    foreach (var item in this.AccessAccounts)
                        children.Add(item);
                    foreach (var item in this.AccessDomains)
                        children.Add(item);
                    foreach (var item in this.DomainChildren)
                        children.Add(item);
                    this.childrenCache = children.ToArray();
                }
                return this.childrenCache;
            }
            set
            {
                if (value == null) this.childrenCache = null;
            }
        }

        /// <summary>
        /// Assigning null to both references removes this entity from the parent's DomainChildren
        /// and the record's Entries and clears both keys. The parentsCache is not cleared here.
        /// </summary>
        public override void DetachFromParents()
        {
            this.ParentSecurityDomain = null;
            this.ParentRecord = null;
        }

        /// <summary>
        /// Held through a weak reference, so it returns null if it was never set or if the copy has
        /// been garbage collected.
        /// </summary>
        public SecurityDomain2 CopyCache
        {
            get { return copyCacheReference == null ? null : copyCacheReference.Target as SecurityDomain2; }
            set { copyCacheReference = new System.WeakReference(value); }
        }
        System.WeakReference copyCacheReference = null;

        /// <summary>
        /// Builds a new SecurityDomain2 and fills it through CopyInto.
        /// </summary>
        public SecurityDomain2 CreateCopy(bool deepCopy)
        {
            var copy = new SecurityDomain2();
            this.CopyInto(copy, deepCopy);
            return copy;
        }

        /// <summary>
        /// Copies base state and every scalar column, then walks the three mapped child sets. Each
        /// child item is copied once on its first visit and reused after that. IsVisited and
        /// visitCount stay set on the source items when it returns.
        /// </summary>
        public void CopyInto(SecurityDomain2 target, bool deepCopy)
        {
            this.CopyBaseStateTo(target);
            target.Id = this.Id;
            target.DomainName = this.DomainName;
            target.Protocol = this.Protocol;
            target.IsEnabled = this.IsEnabled;
            target.IsLocked = this.IsLocked;
            target.Name = this.Name;
            target.Description = this.Description;
            // Reading Notes may run its deferred load here and raise the Changing and Changed
            // events on this source entity.
            target.Notes = this.Notes;
            target.IsTrusted = this.IsTrusted;
            target.LastModified = this.LastModified;
            target.Comment = this.Comment;
            target.Port = this.Port;

            // Takes an array first because DetachFromParents may remove the item from this set
            // while the loop is running.
            var accessAccounts = this.AccessAccounts.ToArray();
            foreach (var account in accessAccounts)
            {
                AccessAccountDomain accountCopy;
                // The first visit copies the item and stores the copy in Snapshot. Later visits
                // from other parents reuse that copy, so a shared item maps to one copy in the new
                // graph.
                if (!account.IsVisited)
                {
                    accountCopy = account.CreateCopy(deepCopy);
                    account.Snapshot = accountCopy;
                    account.IsVisited = true;
                }
                else
                    accountCopy = account.Snapshot;
                target.AccessAccounts.Add(accountCopy);

                // In a shallow copy, the item is detached from its parents when its own running
                // count of visits reaches the number of its parents.
                account.visitCount++;
                // For example, an item with two parents is left attached after the first visit
                // (count 1) and detached after the second (count 2). A deep copy never detaches.
                if (!deepCopy && account.visitCount == account.Parents.Length)
                    account.DetachFromParents();
            }

            // Same visit logic as the accounts loop, but the copy is kept in CopyCache instead of
            // Snapshot.
            var accessDomains = this.AccessDomains.ToArray();
            foreach (var domain in accessDomains)
            {
                AccessSecurityDomain2 domainCopy;
                if (!domain.IsVisited)
                {
                    domainCopy = domain.CreateCopy(deepCopy);
                    domain.CopyCache = domainCopy;
                    domain.IsVisited = true;
                }
                else
                    domainCopy = domain.CopyCache;
                target.AccessDomains.Add(domainCopy);

                domain.visitCount++;
                if (!deepCopy && domain.visitCount == domain.Parents.Length)
                    domain.DetachFromParents();
            }

            // child.CreateCopy calls CopyInto on the child, so the copy goes down the whole domain
            // tree from here.
            var domainChildren = this.DomainChildren.ToArray();
            foreach (var child in domainChildren)
            {
                SecurityDomain2 childCopy;
                if (!child.IsVisited)
                {
                    childCopy = child.CreateCopy(deepCopy);
                    child.CopyCache = childCopy;
                    child.IsVisited = true;
                }
                else
                    childCopy = child.CopyCache;
                target.DomainChildren.Add(childCopy);

                child.visitCount++;
                // A child with both ParentSecurityDomain and ParentRecord set has two Parents, so
                // this visit alone brings its count to 1. It is detached only if another parent's
                // copy also visits it.
                if (!deepCopy && child.visitCount == child.Parents.Length)
                    child.DetachFromParents();
            }

        }
    }
}

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    /// <summary>
    /// Base class whose hooks do nothing. Unless a subclass overrides them, the changes list stays
    /// empty and result is left as the caller set it.
    /// </summary>
    public abstract class ChangeDispatcher
    {
        #region Extensibility Method Definitions

        /// <summary>
        /// Receives the owning SecurityStorage2, its SecurityDomain set and a list for changed
        /// items. An override can add items to the list and set result.
        /// </summary>
        public virtual void HandleSitesChanging(GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorage2 entity,
                                    System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain> entitySet, 
                                    System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain> changes, ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result)
        { }

        /// <summary>
        /// Same contract for the SecurityStorageLog2 set of a SecurityStorage2.
        /// </summary>
        public virtual void HandleStorageLogsChanging(GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorage2 entity,
                                    System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorageLog2> entitySet, 
                                    System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorageLog2> changes, ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result)
        { }

        #endregion
    }
}
