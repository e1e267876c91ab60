/*
 * Maps one row of the Access.[AccessSecurity] table to a LINQ to SQL entity and keeps both ends of
 * its associations in step. Column properties raise PropertyChanging with a shared empty-named
 * argument and PropertyChanged with the property name, but only when the value actually differs.
 * The foreign-key columns Code, Label and Notes are written through their association properties
 * (SystemParent, SystemRecordRef, GlobalRecordRef), which update the parent's collection and the
 * key field together. The two child collections, Entries and OtherEntries, run a load hook on
 * first read that lets changeSink add items. Parents and Children are cached arrays built from
 * those associations and cleared by assigning null.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System.Data.Linq;
	using System.ComponentModel;
	using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[AccessSecurity]")]
	public partial class DocumentRecord : DataRecordBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
        /// <summary>
        /// Backs SystemRecordRef; its key value lives in _label, which the association setter
        /// writes directly.
        /// </summary>
        private EntityRef<Accessor> _systemRecordRef;
        /// <summary>
        /// Backs Container; its key value lives in _createdBy.
        /// </summary>
        private EntityRef<FolderEntry2> _container;
        /// <summary>
        /// Backs GlobalRecordRef; its key value lives in _notes.
        /// </summary>
        private EntityRef<GlobalIdentity> _globalRecordRef;
        /// <summary>
        /// Backs SystemParent; its key value lives in _code.
        /// </summary>
        private EntityRef<SecuritySystem> _systemParent;
        /// <summary>
        /// Primary key [AccessID], a uniqueidentifier held as a string.
        /// </summary>
        private string _recordId;
        /// <summary>
        /// Link&lt;T&gt; fields are deferred-load holders: reading Value can load the column on
        /// first access, and HasLoadedOrAssignedValue reports whether that has happened or a value
        /// was set.
        /// </summary>
        private Link<string> _code;
        private Link<string> _label;
        private Link<string> _notes;
        private Link<string> _createdBy;
        private string _title;
        private bool _isActive;
        private string _category;
        /// <summary>
        /// Deferred Image column; see Content and HasKeyData for how a first read is reported.
        /// </summary>
        private Link<global::System.Data.Linq.Binary> _content;
        private string _reference;
        private Link<string> _version;
        /// <summary>
        /// Built in the constructor with AttachEntry and DetachEntry as callbacks, so adding or
        /// removing an item also sets or clears that item's Access reference.
        /// </summary>
        private EntitySet<AccessSecurityDomain> _entries;
        /// <summary>
        /// Built in the constructor with AttachOtherEntry and DetachOtherEntry as callbacks, which
        /// set or clear each item's AccountRef.
        /// </summary>
        private EntitySet<LockRecord> _otherEntries;
        /// <summary>
        /// Cache for Parents; null means the next read rebuilds it from the four association
        /// references.
        /// </summary>
        private ScriptibleEntity[] _parents = null;
        /// <summary>
        /// Cache for Children; null means the next read rebuilds it from Entries and OtherEntries.
        /// </summary>
        private ScriptibleEntity[] _children = null;

        /// <summary>
        /// Always returns false; there is no state in which the record reports itself read-only.
        /// </summary>
        public System.Boolean IsReadOnly
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// When set, LoadEntries and LoadOtherEntries give it the chance to add items to a
        /// collection before that collection is first returned.
        /// </summary>
        public EntityChangeHandler3 changeSink = null;
        public System.Object userData = null;
        /// <summary>
        /// Set before the first LoadEntries call so the load hook runs once per flag cycle;
        /// SharedEntries sets it back to false.
        /// </summary>
        public System.Boolean entriesLoaded = false;
        public System.Boolean isPendingEntries = false;
        /// <summary>
        /// Same role as entriesLoaded, for OtherEntries; Containers resets it.
        /// </summary>
        public System.Boolean otherEntriesLoaded = false;
        /// <summary>
        /// Only read by Containers, as an alternative condition for walking OtherEntries.
        /// </summary>
        public System.Boolean isOtherEntriesAllowed = false;
        
        /// <summary>
        /// One shared instance with an empty property name; every SendPropertyChanging call passes
        /// it, so PropertyChanging handlers cannot tell which property is changing.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Runs as the last step of the constructor, so RaiseNodeChange receives a record whose
        /// child collections are already built.
        /// </summary>
        private void OnCreated()
        {
            FileSystemVShellDataContext.RaiseNodeChange(this);
        }
        
        /// <summary>
        /// The change sink may put new items into addedItems and set handleResult. Those items are
        /// then passed to RaiseLockBatch under memberName, and afterwards each one has
        /// IsDataInitializing set to false. With no sink, addedItems stays empty and nothing after
        /// the sink call has any effect.
        /// </summary>
        private void LoadEntries(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity sender, global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain> entitySet, string memberName)
        {
            List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain> addedItems = new List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain>();

            // Starts as UnHandled, so a missing sink, or a sink that leaves the value alone,
            // counts as unhandled.
            global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult handleResult = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
            
            if (this.changeSink != null)
                this.changeSink.ProcessMemberChanges(this, entitySet, addedItems, ref handleResult);
            
            if (handleResult != global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled)
            {
                List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain> addedObjects = new List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityDomain>(entitySet);
            }

            // Addes any additonal generated foreign-key items
            if (addedItems.Count > 0)
            {
                System.Boolean handled;
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseLockBatch(this, addedItems, memberName, out handled);

                // Cleared only after RaiseLockBatch returns, so the items are still marked as
                // initializing while the context processes them.
                foreach (AccessSecurityDomain item in addedItems)
                    item.IsDataInitializing = false;
            }
        }
        
        /// <summary>
        /// Same flow as LoadEntries for the LockRecord collection, except that it calls
        /// ProcessMembersChanging on the sink and RaiseRecordType23List on the context.
        /// </summary>
        private void LoadOtherEntries(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity sender, global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.LockRecord> entitySet, string memberName)
        {
            List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.LockRecord> addedItems = new List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.LockRecord>();

            global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult handleResult = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
            
            if (this.changeSink != null)
                this.changeSink.ProcessMembersChanging(this, entitySet, addedItems, ref handleResult);
            
            if (handleResult != global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled)
            {
                List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.LockRecord> addedObjects = new List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.LockRecord>(entitySet);
            }

            // Addes any additonal generated foreign-key items
            if (addedItems.Count > 0)
            {
                System.Boolean handled;
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseRecordType23List(this, addedItems, memberName, out handled);

                foreach (LockRecord item in addedItems)
                    item.IsDataInitializing = false;
            }
        }

		/// <summary>
		/// Overrides the base event. SendPropertyChanging raises it before each real change and
		/// whenever a child is attached or detached.
		/// </summary>
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new arguments on each call so that handlers receive the exact property name.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
        /// <summary>
        /// Returns RecordId itself, since it is already a string. A null RecordId makes the
        /// ToString call throw a NullReferenceException.
        /// </summary>
        public override string EntityKey {
            
            get {
                return this.RecordId.ToString();
            }
            
        }

		/// <summary>
		/// Association references start empty, so HasLoadedOrAssignedValue is false until a load or
		/// an assignment happens. That is why the association setters also run when the new value
		/// equals the current null.
		/// </summary>
		public DocumentRecord()
		{
			this._systemRecordRef = default(EntityRef<Accessor>);
			this._container = default(EntityRef<FolderEntry2>);
			this._globalRecordRef = default(EntityRef<GlobalIdentity>);
			this._systemParent = default(EntityRef<SecuritySystem>);
			this._entries = new EntitySet<AccessSecurityDomain>(new Action<AccessSecurityDomain>(this.AttachEntry), new Action<AccessSecurityDomain>(this.DetachEntry));
			this._otherEntries = new EntitySet<LockRecord>(new Action<LockRecord>(this.AttachOtherEntry), new Action<LockRecord>(this.DetachOtherEntry));
			OnCreated();
		}
		
        /// <summary>
        /// The setter raises notifications only when the value really changes; assigning the same
        /// string is a no-op.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_recordId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true, Name="[AccessID]")]
        public override string RecordId
        {
            get
            {
                return this._recordId;
            }
            set
            {
                if ((this._recordId != value))
                {
                    this.SendPropertyChanging();
                    this._recordId = value;
                    this.SendPropertyChanged("RecordId");
                }
            }
        }
		
		/// <summary>
		/// Foreign key for SystemParent. While SystemParent is loaded or assigned, a direct change
		/// throws ForeignKeyReferenceAlreadyHasValueException. Change it through SystemParent, which
		/// writes the field directly.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_code", DbType="UniqueIdentifier NOT NULL", Name="[SystemID]", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
        public override string Code
        {
            get
            {
                return this._code.Value;
            }
            set
            {
                if ((this._code.Value != value))
                {
                    if (this._systemParent.HasLoadedOrAssignedValue)
                    {
                        throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._code.Value = value;
                    this.SendPropertyChanged("Code");
                }
            }
        }
		
		/// <summary>
		/// Foreign key [AccessorID] for SystemRecordRef. Setting it directly throws
		/// ForeignKeyReferenceAlreadyHasValueException once SystemRecordRef is loaded or assigned,
		/// so change it through SystemRecordRef instead.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_label", DbType="UniqueIdentifier NULL", Name="[AccessorID]", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
        public override string Label
        {
            get
            {
                return this._label.Value;
            }
            set
            {
                if ((this._label.Value != value))
                {
                    if (this._systemRecordRef.HasLoadedOrAssignedValue)
                    {
                        throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._label.Value = value;
                    this.SendPropertyChanged("Label");
                }
            }
        }
		
		/// <summary>
		/// Foreign key [GlobalID] for GlobalRecordRef, guarded the same way: a direct change throws
		/// once GlobalRecordRef is loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_notes", DbType="UniqueIdentifier NULL", Name="[GlobalID]", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
        public override string Notes
        {
            get
            {
                return this._notes.Value;
            }
            set
            {
                if ((this._notes.Value != value))
                {
                    if (this._globalRecordRef.HasLoadedOrAssignedValue)
                    {
                        throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._notes.Value = value;
                    this.SendPropertyChanged("Notes");
                }
            }
        }
		
		/// <summary>
		/// Maps [ContainerID], the key behind Container. Unlike the other column setters, this one
		/// raises no change notifications. For a persisted record whose value is already loaded, it
		/// queues an UPDATE script instead.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_createdBy", DbType="UniqueIdentifier NULL", Name="[ContainerID]", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string CreatedBy
		{
			get
			{
				return this._createdBy.Value;
			}
			set
			{
				if ((this._createdBy.Value != value))
				{
					// A record that is not yet persisted, or whose value was never loaded or
					// assigned, just takes the new value without any script.
					if (this._createdBy.HasLoadedOrAssignedValue && IsPersisted)
					{
                        // Single quotes are doubled for the SQL literal, so a value of a'b is
                        // written as N'a''b'. A null value writes NULL, and a null RecordId
                        // becomes an empty literal.
                        String script =
                        "\r\n" +
                        "Update [Access].[AccessSecurity] Set ContainerID=" + (value != null ? "N'" + value.ToString().Replace("'", "''") + "'" : "NULL") + "\r\n" +
                        "Where AccessID=N'" + (this.RecordId ?? String.Empty).Replace("'", "''") + "'\r\n";
                        
                        // The key is fixed, so a later change replaces the earlier script; only
                        // the latest ContainerID is queued per record.
                        if (this.sqlScripts.ContainsKey(@"__450428315"))
                            this.sqlScripts[@"__450428315"] = script;
                        else
                            this.sqlScripts.Add(@"__450428315", script);

                        // The Contains check keeps the record from being registered twice when
                        // CreatedBy changes more than once.
                        if (!ScriptibleEntity.AllEntities.Contains(this))
                            ScriptibleEntity.AllEntities.Add(this);
					}
					// Stored in every case, including when no script was queued.
					this._createdBy.Value = value;
				}
			}
		}
		
		/// <summary>
		/// Maps the [ControlType] column, NVarChar(50) NOT NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_title", DbType="NVarChar(50) NOT NULL", Name="[ControlType]", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
        public override string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                if ((this._title != value))
                {
                    this.SendPropertyChanging();
                    this._title = value;
                    this.SendPropertyChanged("Title");
                }
            }
        }
		
		/// <summary>
		/// Maps the [IsDataRecovered] bit column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isActive", DbType="Bit NOT NULL", Name="[IsDataRecovered]", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
        public override bool IsActive
        {
            get
            {
                return this._isActive;
            }
            set
            {
                if ((this._isActive != value))
                {
                    this.SendPropertyChanging();
                    this._isActive = value;
                    this.SendPropertyChanged("IsActive");
                }
            }
        }
		
		/// <summary>
		/// Maps the [TokenName] column, NVarChar(100) NOT NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_category", DbType="NVarChar(100) NOT NULL", Name="[TokenName]", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
        public override string Category
        {
            get
            {
                return this._category;
            }
            set
            {
                if ((this._category != value))
                {
                    this.SendPropertyChanging();
                    this._category = value;
                    this.SendPropertyChanged("Category");
                }
            }
        }
		
		/// <summary>
		/// Deferred [KeyData] column. UpdateCheck.Never leaves it out of the optimistic concurrency
		/// check when updates are written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_content", DbType="Image NULL", Name="[KeyData]", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public override global::System.Data.Linq.Binary Content
        {
            get
            {
                // On the first read, while nothing is loaded yet, the deferred load is wrapped in
                // Changing/Changed notifications for Content. Later reads return the value
                // directly.
                if ((this._content.HasLoadedOrAssignedValue == false))
                {
                    this.SendPropertyChanging();
                    global::System.Data.Linq.Binary temp = this._content.Value;

                    this.SendPropertyChanged("Content");

                    return temp;
                }
                return this._content.Value;
            }
            set
            {
                if ((this._content.Value != value))
                {
                    this.SendPropertyChanging();
                    this._content.Value = value;
                    this.SendPropertyChanged("Content");
                }
            }
        }
		
        /// <summary>
        /// Reports whether Content has been loaded or assigned, without reading Value and so
        /// without loading it. The setter does nothing.
        /// </summary>
        public bool HasKeyData
        {
            get
            {
                return this._content.HasLoadedOrAssignedValue;
            }
            set
            {
            }
        }

		
		/// <summary>
		/// Maps the [SessionState] column, NVarChar(50) NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_reference", DbType="NVarChar(50) NULL", Name="[SessionState]", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
        public override string Reference
        {
            get
            {
                return this._reference;
            }
            set
            {
                if ((this._reference != value))
                {
                    this.SendPropertyChanging();
                    this._reference = value;
                    this.SendPropertyChanged("Reference");
                }
            }
        }
		
		/// <summary>
		/// Deferred [UserNote] column, NVarChar(3000); it follows the same first-read notification
		/// pattern as Content.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_version", DbType="NVarChar(3000) NULL", Name="[UserNote]", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
        public override string Version
        {
            get
            {
                if ((this._version.HasLoadedOrAssignedValue == false))
                {
                    this.SendPropertyChanging();
                    string temp = this._version.Value;

                    this.SendPropertyChanged("Version");

                    return temp;
                }
                return this._version.Value;
            }
            set
            {
                if ((this._version.Value != value))
                {
                    this.SendPropertyChanging();
                    this._version.Value = value;
                    this.SendPropertyChanged("Version");
                }
            }
        }
        /// <summary>
        /// Reports whether Version has been loaded or assigned, without loading it. The setter does
        /// nothing.
        /// </summary>
        public bool HasUserNote
        {
            get
            {
                return this._version.HasLoadedOrAssignedValue;
            }
            set
            {
            }
        }
		
		/// <summary>
		/// Links Label to Accessor.RecordKey. This side owns the foreign key, and the Accessor
		/// lists this record in its Sessions collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1234397854", Storage="_systemRecordRef", ThisKey="Label", OtherKey="RecordKey", IsForeignKey=true)]
        public Accessor SystemRecordRef
        {
            get
            {
                return this._systemRecordRef.Entity;
            }
            set
            {
                Accessor previousValue = this._systemRecordRef.Entity;
                // Also proceeds when the value is unchanged but the reference was never loaded or
                // assigned, so assigning null to a fresh record still marks the reference as
                // assigned.
                if (((previousValue != value) 
                            || (this._systemRecordRef.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before removing from the old parent's Sessions,
                        // so a callback that sets this property back to null finds nothing to
                        // change.
                        this._systemRecordRef.Entity = null;
                        previousValue.Sessions.Remove(this);
                    }
                    this._systemRecordRef.Entity = value;
                    if ((value != null))
                    {
                        value.Sessions.Add(this);
                        // Writes the backing field, not Label, because the Label setter would
                        // throw now that the reference is assigned.
                        this._label.Value = value.RecordKey;
                    }
                    else
                    {
                        this._label.Value = default(string);
                    }
                    this.SendPropertyChanged("SystemRecordRef");
                }
            }
		}
		
        /// <summary>
        /// Exposes SystemRecordRef through the base-class type; it is null when no Accessor is set.
        /// </summary>
        public override AccountRecordBase FolderLink
        {
            get
            {
                return this.SystemRecordRef;
            }
        }
		
		/// <summary>
		/// Links CreatedBy to FolderEntry2.Name, with this record listed in the folder's
		/// Attributes.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1181150147", Storage="_container", ThisKey="CreatedBy", OtherKey="Name", IsForeignKey=true)]
        public FolderEntry2 Container
        {
            get
            {
                return this._container.Entity;
            }
            set
            {
                FolderEntry2 previousValue = this._container.Entity;
                // Unlike the other association setters, this one runs only when the entity object
                // differs; there is no check on whether the reference was loaded.
                if ((previousValue != value))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._container.Entity = null;
                        previousValue.Attributes.Remove(this);
                    }
                    this._container.Entity = value;
                    if ((value != null))
                    {
                        value.Attributes.Add(this);
                        // Writes _createdBy directly, so changing Container never goes through the
                        // CreatedBy setter and never queues an UPDATE script.
                        this._createdBy.Value = value.Name;
                    }
                    else
                    {
                        this._createdBy.Value = default(string);
                    }
					this.SendPropertyChanged("Container");
                }
            }
        }
		
        /// <summary>
        /// Exposes Container through the base-class type.
        /// </summary>
        public override RecordBase OwnerLink
        {
            get
            {
                return this.Container;
            }
        }
		
        /// <summary>
        /// Links Notes to GlobalIdentity.GlobalId, with this record listed in the parent's
        /// Entities.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="__201596241", Storage="_globalRecordRef", ThisKey="Notes", OtherKey="GlobalId", IsForeignKey=true)]
        public GlobalIdentity GlobalRecordRef
        {
            get
            {
                return this._globalRecordRef.Entity;
            }
            set
            {
                GlobalIdentity previousValue = this._globalRecordRef.Entity;
                if (((previousValue != value) 
                            || (this._globalRecordRef.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._globalRecordRef.Entity = null;
                        previousValue.Entities.Remove(this);
                    }
                    this._globalRecordRef.Entity = value;
                    if ((value != null))
                    {
                        value.Entities.Add(this);
                        // Writes _notes directly for the same reason as _label above: the Notes
                        // setter would throw now that the reference is assigned.
                        this._notes.Value = value.GlobalId;
                    }
                    else
                    {
                        this._notes.Value = default(string);
                    }
                    this.SendPropertyChanged("GlobalRecordRef");
                }
            }
		}
		
        /// <summary>
        /// Exposes GlobalRecordRef through the base-class type.
        /// </summary>
        public override ItemBase Attributes
        {
            get
            {
                return this.GlobalRecordRef;
            }
        }
		
		/// <summary>
		/// Links Code to SecuritySystem.SecSysId, with this record listed in the parent's Rules.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1025707376", Storage="_systemParent", ThisKey="Code", OtherKey="SecSysId", IsForeignKey=true)]
        public SecuritySystem SystemParent
        {
            get
            {
                return this._systemParent.Entity;
            }
            set
            {
                SecuritySystem previousValue = this._systemParent.Entity;
                if (((previousValue != value) 
                            || (this._systemParent.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._systemParent.Entity = null;
                        previousValue.Rules.Remove(this);
                    }
                    this._systemParent.Entity = value;
                    if ((value != null))
                    {
                        value.Rules.Add(this);
                        this._code.Value = value.SecSysId;
                    }
                    else
                    {
                        this._code.Value = default(string);
                    }
                    this.SendPropertyChanged("SystemParent");
                }
            }
		}
		
        /// <summary>
        /// Exposes SystemParent through the base-class type.
        /// </summary>
        public override SecuritySystemBase Details
        {
            get
            {
                return this.SystemParent;
            }
        }
		
        /// <summary>
        /// The first read runs LoadEntries, passing member name __994720292, before returning the
        /// set. The setter replaces the contents through EntitySet.Assign, which fires the attach
        /// and detach callbacks.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1670473386", Storage="_entries", OtherKey="AccessId", ThisKey="RecordId")]
        public EntitySet<AccessSecurityDomain> Entries
        {
            get
            {
                if (!entriesLoaded)
                {
                    this.entriesLoaded = true;
                    this.LoadEntries(this, this._entries, "__994720292");
                }
                return this._entries;
            }
            set
            {
                this._entries.Assign(value);
            }
        }
        
		/// <summary>
		/// Called by the EntitySet when an item is added. It raises PropertyChanging on this record
		/// and then points the item's Access back at it.
		/// </summary>
		private void AttachEntry(AccessSecurityDomain entity)
		{
			this.SendPropertyChanging();
			entity.Access = this;
		}
		
		/// <summary>
		/// Called by the EntitySet when an item is removed. It clears the item's Access
		/// back-reference.
		/// </summary>
		private void DetachEntry(AccessSecurityDomain entity)
		{
			this.SendPropertyChanging();
			entity.Access = null;
		}
		
        /// <summary>
        /// Builds a fresh, unattached set on each read, holding the Group of each child whose Group
        /// is not null and whose IsDeleted is not true. Adding to it does not touch the entity
        /// graph.
        /// </summary>
        public EntitySet<SecurityDomain> SharedEntries
        {
            get
            {
                EntitySet<SecurityDomain> temp = new EntitySet<SecurityDomain>();
                if (this.Entries != null)
                {
                    // Resetting the flag makes the Entries read in the loop run LoadEntries again,
                    // so the change sink is consulted on every SharedEntries call.
                    this.entriesLoaded = false;
                    foreach (AccessSecurityDomain child in this.Entries)
                    {
                        if ((child.Group != null) 
                                    && (child.IsDeleted != true))
                            temp.Add(child.Group);
                    }
                }
                return temp;
            }
        }
		
        /// <summary>
        /// The first read runs LoadOtherEntries, passing member name _1661460496. The setter
        /// replaces the contents through Assign.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_536126651", Storage="_otherEntries", OtherKey="AccessId", ThisKey="RecordId")]
        public EntitySet<LockRecord> OtherEntries
        {
            get
            {
                if (!otherEntriesLoaded)
                {
                    this.otherEntriesLoaded = true;
                    this.LoadOtherEntries(this, this._otherEntries, "_1661460496");
                }
                return this._otherEntries;
            }
            set
            {
                this._otherEntries.Assign(value);
            }
        }
        
		/// <summary>
		/// Called by the EntitySet when an item is added. It sets the item's AccountRef to this
		/// record.
		/// </summary>
		private void AttachOtherEntry(LockRecord entity)
		{
			this.SendPropertyChanging();
			entity.AccountRef = this;
		}
		
		/// <summary>
		/// Called by the EntitySet when an item is removed. It clears the item's AccountRef.
		/// </summary>
		private void DetachOtherEntry(LockRecord entity)
		{
			this.SendPropertyChanging();
			entity.AccountRef = null;
		}
		
        /// <summary>
        /// Returns a new array of the FolderRef of each LockRecord whose FolderRef is not null and
        /// whose IsDeleted is not true. Resetting otherEntriesLoaded makes the loop's read rerun
        /// LoadOtherEntries.
        /// </summary>
        public FolderEntry2[] Containers
        {
            get
            {
                List<FolderEntry2> temp = new List<FolderEntry2>();
                if (this.OtherEntries != null || this.isOtherEntriesAllowed)
                {
                    this.otherEntriesLoaded = false;
                    foreach (LockRecord child in this.OtherEntries)
                    {
                        if ((child.FolderRef != null) 
                                    && (child.IsDeleted != true))
                            temp.Add(child.FolderRef);
                    }
                }
                return temp.ToArray();
            }
        }

        /// <summary>
        /// Built once, from the non-null references in the order SystemRecordRef, Container,
        /// GlobalRecordRef, SystemParent. For example, with only Container and SystemParent set,
        /// the array holds those two. Later association changes do not refresh it until the cache
        /// is cleared.
        /// </summary>
        public override ScriptibleEntity[] Parents
        {
            get
            {
                if (this._parents == null)
                {
                    List<ScriptibleEntity> parentList = new List<ScriptibleEntity>();
                    if (this.SystemRecordRef != null)
                        parentList.Add(this.SystemRecordRef);
                    if (this.Container != null)
                        parentList.Add(this.Container);
                    if (this.GlobalRecordRef != null)
                        parentList.Add(this.GlobalRecordRef);
                    if (this.SystemParent != null)
                        parentList.Add(this.SystemParent);
                    this._parents = parentList.ToArray();
                }


                return this._parents;
            }
            // Only null is acted on: it clears the cache. Any other assigned array is ignored.
            set
            {
                if (value == null)
                    this._parents = null;
                
            }
        }
        
        /// <summary>
        /// Built once, from Entries followed by OtherEntries. The first build therefore triggers
        /// both load hooks if they have not run yet.
        /// </summary>
        public override ScriptibleEntity[] Children
        {
            get
            {
                if (this._children == null)
                {
                    List<ScriptibleEntity> childList = new List<ScriptibleEntity>();
                    foreach (AccessSecurityDomain v in this.Entries)
                        childList.Add(v);
                    foreach (LockRecord v in this.OtherEntries)
                        childList.Add(v);
                    this._children = childList.ToArray();
                }


                return this._children;
            }
            // As with Parents, only null clears the cache; other values are ignored.
            set
            {
                if (value == null)
                    this._children = null;
                
            }
        }

        /// <summary>
        /// Goes through each association setter, so the record is removed from each parent's
        /// collection and every key field is reset to null. Container's path clears _createdBy
        /// without queuing a script. The _parents cache is left as it was.
        /// </summary>
        public override void DetachFromParents() { 
            this.SystemRecordRef = null;
            this.Container = null;
            this.GlobalRecordRef = null;
            this.SystemParent = null;
        }
	}
}
