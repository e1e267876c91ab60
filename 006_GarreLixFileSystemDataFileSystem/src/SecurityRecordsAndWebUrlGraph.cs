/*
 * Maps three database tables to LINQ to SQL entity classes: a log row tied to an accessor and a
 * storage, a security system that owns a set of rule records, and a row linking two web-URL files.
 * Each class raises PropertyChanging before and PropertyChanged after a real value change, and
 * keeps both ends of an association in step by joining or leaving the other entity's collection
 * and copying its key. Parents and Children are built on first read and cached until null is
 * assigned to them. CreateCopy and CopyInto fill copies of other types. SecuritySystem's copy
 * walks its rules with per-rule visit state, so a rule reached from several parents is copied once
 * and, when links are not kept, detached after its last parent's visit.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System.Threading;
	using System;

	/// <summary>
	/// Column names differ from property names: EntryKind holds [AccessorID], EntryPath holds
	/// [StorageID], LastModified holds [LogDateTime], Description holds [LogLevel] and Notes holds
	/// [LogMsg]; queries and mapping changes must use the column names shown in the attributes.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[SecurityStorageLog]")]
	public class SecurityStorageLog2 : FileFilter, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name, so PropertyChanging subscribers are
		/// never told which property is about to change; only PropertyChanged carries the name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Starts as the default EntityRef, meaning not loaded or assigned, until the data context
		/// or the StorageEntity setter fills it; that state decides whether EntryPath may be
		/// written.
		/// </summary>
		private EntityRef<SecurityStorage2> _storageEntity;
		
		private EntityRef<Accessor> _accessorEntity;

		private string _entryId;
		
	    /// <summary>
	    /// Runs last in the constructor, after both EntityRefs are reset, and hands the new
	    /// instance to a static hook on the data context.
	    /// </summary>
	    private void OnCreated()
	    {
	        FileSystemVShellDataContext.OnEntitySaving03(this);
	    }

		public Boolean IsReadOnly
		{
			get
			{
				return false;
			}
		}

#region Change Events
		/// <summary>
		/// Only ever replaced through the CompareExchange loops below, never assigned directly, so
		/// concurrent subscribe and unsubscribe calls cannot lose each other's handlers.
		/// </summary>
		private PropertyChangingEventHandler propertyChangingHandler;
		
		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				// Lock-free subscribe: build the combined delegate from a snapshot, then store it
				// only if the field still holds that snapshot. Example: thread A reads X, thread B
				// stores X+b, A's exchange returns X+b instead of X, so A loops and stores X+b+a.
				PropertyChangingEventHandler h = propertyChangingHandler;
				PropertyChangingEventHandler c;
				do
				{
					c = h;
					PropertyChangingEventHandler d = (PropertyChangingEventHandler)Delegate.Combine(c, value);
					h = Interlocked.CompareExchange(ref propertyChangingHandler, d, c);
				}
				while ((Object) h != c);
			}
			// Same retry loop with Delegate.Remove; removing a handler that was never added yields
			// the same delegate, which is stored unchanged.
			remove
			{
				PropertyChangingEventHandler h = propertyChangingHandler;
				PropertyChangingEventHandler c;
				do
				{
					c = h;
					PropertyChangingEventHandler d = (PropertyChangingEventHandler)Delegate.Remove(c, value);
					h = Interlocked.CompareExchange(ref propertyChangingHandler, d, c);
				}
				while ((Object) h != c);
			}
		}
		
		private PropertyChangedEventHandler propertyChangedHandler;
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler h = propertyChangedHandler;
				PropertyChangedEventHandler c;
				do
				{
					c = h;
					PropertyChangedEventHandler d = (PropertyChangedEventHandler)Delegate.Combine(c, value);
					h = Interlocked.CompareExchange(ref propertyChangedHandler, d, c);
				}
				while ((Object) h != c);
			}
			remove
			{
				PropertyChangedEventHandler h = propertyChangedHandler;
				PropertyChangedEventHandler c;
				do
				{
					c = h;
					PropertyChangedEventHandler d = (PropertyChangedEventHandler)Delegate.Remove(c, value);
					h = Interlocked.CompareExchange(ref propertyChangedHandler, d, c);
				}
				while ((Object) h != c);
			}
		}

		/// <summary>
		/// Does nothing when no one has subscribed; otherwise passes the shared empty-name
		/// arguments.
		/// </summary>
		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void RaisePropertyChanged(String propertyName)
		{
			if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
#endregion
		
		/// <summary>
		/// EntryId must be set before this is read, because ToString is called on it and a null
		/// EntryId throws NullReferenceException.
		/// </summary>
		public override String EntityKey
		{
			get
			{
				return this.EntryId.ToString();
			}
		}

		/// <summary>
		/// Free slot for callers; nothing in this class reads or writes it.
		/// </summary>
		public System.Object Tag = null;

		/// <summary>
		/// Filled by the Parents getter on first read; stays null until then and again after null
		/// is assigned through Parents.
		/// </summary>
		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		/// <summary>
		/// Weak, so a cached copy can still be garbage collected while this entity lives.
		/// </summary>
		private System.WeakReference _cachedCopy = null;
		public SecurityStorageLog2()
		{
			this._accessorEntity = default(EntityRef<Accessor>);
			this._storageEntity = default(EntityRef<SecurityStorage2>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_entryId", Name="[LogID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string EntryId
		{
			get
			{
				return this._entryId;
			}
			set
			{
				// String inequality compares by value, so assigning an equal string raises no
				// events.
				if ((this._entryId != value))
				{
					this.RaisePropertyChanging();
					this._entryId = value;
					this.RaisePropertyChanged("EntryId");
				}
			}
		}

		/// <summary>
		/// Link holds the value together with HasLoadedOrAssignedValue, which reports whether it
		/// has been read or set.
		/// </summary>
		private Link<String> _entryKind;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_entryKind", Name="[AccessorID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EntryKind
		{
			get
			{
				return _entryKind.Value;
			}
			set
			{
				if ((_entryKind.Value != value))
				{
					// A foreign key column may be written only while its association is not loaded
					// or assigned. Otherwise a different value throws, so such moves must
					// go through AccessorEntity. Assigning the same value passes the equality
					// check and does nothing.
					if (_accessorEntity.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					_entryKind.Value = value;
					this.RaisePropertyChanged("EntryKind");
				}
			}
		}

		private Link<String> _entryPath;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_entryPath", Name="[StorageID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EntryPath
		{
			get
			{
				return _entryPath.Value;
			}
			set
			{
				if ((_entryPath.Value != value))
				{
					// Same rule as EntryKind. While StorageEntity is loaded or assigned, change the
					// storage only through StorageEntity.
					if (_storageEntity.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					_entryPath.Value = value;
					this.RaisePropertyChanged("EntryPath");
				}
			}
		}

		private System.DateTime _lastModified;

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_lastModified", Name="[LogDateTime]", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.DateTime LastModified
		{
			get
			{
				return this._lastModified;
			}
			set
			{
				if ((this._lastModified != value))
				{
					this.RaisePropertyChanging();
					this._lastModified = value;
					this.RaisePropertyChanged("LastModified");
				}
			}
		}

		private string _description;

		/// <summary>
		/// NVarChar(50) NOT NULL: the database refuses values over 50 characters and null, though
		/// the setter checks neither.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_description", Name="[LogLevel]", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
					this.RaisePropertyChanging();
					this._description = value;
					this.RaisePropertyChanged("Description");
				}
			}
		}

		private Link<String> _notes;

		/// <summary>
		/// Maps [LogMsg], NVarChar(2500) NOT NULL, read through a Link so the text can be fetched
		/// apart from the rest of the row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_notes", Name="[LogMsg]", DbType="NVarChar(2500) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Notes
		{
			get
			{
				// The first read while nothing is loaded is wrapped in PropertyChanging and
				// PropertyChanged("Notes"), so listeners see a change notice even though no caller
				// assigned anything; later reads return the value without events.
				if ((this._notes.HasLoadedOrAssignedValue == false))
				{
					this.RaisePropertyChanging();
					String tempValue = this._notes.Value;
					this.RaisePropertyChanged("Notes");
					return tempValue;
				}
				else
				{
					return this._notes.Value;
				}
			}
			set
			{
				if ((this._notes.Value != value))
				{
					this.RaisePropertyChanging();
					this._notes.Value = value;
					this.RaisePropertyChanged("Notes");
				}
			}
		}

		/// <summary>
		/// Reports whether Notes has been read or assigned yet; assigning to this property has no
		/// effect.
		/// </summary>
		public Boolean IsMessageLoaded
		{
			get
			{
				return _notes.HasLoadedOrAssignedValue;
			}
			set
			{
				
			}
		}
		
		/// <summary>
		/// Joins EntryKind to Accessor.RecordKey; this row is kept in that accessor's Logs
		/// collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_747819930", Storage="_accessorEntity", ThisKey="EntryKind", OtherKey="RecordKey", IsForeignKey=true)]
		public Accessor AccessorEntity
		{
			get
			{
				return this._accessorEntity.Entity;
			}
			set
			{
				Accessor previousValue = this._accessorEntity.Entity;
				// Proceeds when the entity differs, or when nothing has been loaded or assigned
				// yet, so a first assignment of null still runs and marks the reference as
				// assigned.
				if (((previousValue != value) 
							|| (this._accessorEntity.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so if the accessor's collection
						// calls back into this setter, that call finds null already stored and
						// does nothing.
						this._accessorEntity.Entity = null;
						previousValue.Logs.Remove(this);
					}
					this._accessorEntity.Entity = value;
					if ((value != null))
					{
						value.Logs.Add(this);
						// The key is written to the Link directly rather than through EntryKind,
						// whose setter would throw now that the reference is assigned; no
						// EntryKind change events are raised.
						this._entryKind.Value = value.RecordKey;
					}
					else
					{
						// With no accessor, the key becomes null.
						this._entryKind.Value = default(string);
					}
					this.RaisePropertyChanged("AccessorEntity");
				}
			}
		}
		
		public override AccountRecordBase Parent
		{
			get
			{
				return this.AccessorEntity;
			}
		}
		
		/// <summary>
		/// Joins EntryPath to SecurityStorage2.StoreId; this row is kept in that storage's Accesses
		/// collection, and the setter follows the same steps as AccessorEntity.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_2063143365", Storage="_storageEntity", ThisKey="EntryPath", OtherKey="StoreId", IsForeignKey=true)]
		public SecurityStorage2 StorageEntity
		{
			get
			{
				return this._storageEntity.Entity;
			}
			set
			{
				SecurityStorage2 previousValue = this._storageEntity.Entity;
				if (((previousValue != value) 
							|| (this._storageEntity.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						this._storageEntity.Entity = null;
						previousValue.Accesses.Remove(this);
					}
					this._storageEntity.Entity = value;
					if ((value != null))
					{
						value.Accesses.Add(this);
						this._entryPath.Value = value.StoreId;
					}
					else
					{
						this._entryPath.Value = default(string);
					}
					this.RaisePropertyChanged("StorageEntity");
				}
			}
		}
		
		public override StoreBase Store
		{
			get
			{
				return this.StorageEntity;
			}
		}

		/// <summary>
		/// Order is accessor then storage, skipping nulls, so the array holds zero to two items. It
		/// is built once; later association changes show up only after null is assigned here, and
		/// any other assigned value is ignored.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (this._parents == null)
				{
					List<ScriptibleEntity> foundEntities = new List<ScriptibleEntity>();
					if (this.AccessorEntity != null) foundEntities.Add(this.AccessorEntity);
					if (this.StorageEntity != null) foundEntities.Add(this.StorageEntity);
					this._parents = foundEntities.ToArray();
				}
				return this._parents;
			}
			set
			{
				if (value == null) this._parents = null;
			}
		}

		/// <summary>
		/// A log row has no children, so the cached array is always empty.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if (this._children == null)
				{
					List<ScriptibleEntity> foundEntities = new List<ScriptibleEntity>();
					this._children = foundEntities.ToArray();
				}
				return this._children;
			}
			set
			{
				if (value == null) this._children = null;
			}
		}

		/// <summary>
		/// Assigning null through both setters removes this row from both parent collections and
		/// sets both foreign-key values to null.
		/// </summary>
		public override void DetachFromParents()
		{
			this.AccessorEntity = null;
			this.StorageEntity = null;
		}

		public SecurityStorageLog CachedCopy
		{
			// Returns null if nothing was cached, if the copy was collected, or if the stored
			// object is not a SecurityStorageLog.
			get { return this._cachedCopy == null? null : this._cachedCopy.Target as SecurityStorageLog; }
			set { this._cachedCopy = new System.WeakReference(value); }
		}

		public SecurityStorageLog CreateCopy(bool keepLinks)
		{
			SecurityStorageLog newDTO= new SecurityStorageLog();
			this.CopyInto(newDTO, keepLinks);
			return newDTO;
		}

		/// <summary>
		/// Copies the base state, then the six column values; associations are not copied and
		/// keepLinks is not read. Notes is read through its getter, so copying a row whose message
		/// is not yet loaded loads it and raises its events.
		/// </summary>
		public void CopyInto(SecurityStorageLog target, bool keepLinks)
		{
			 this.CopyBaseStateTo(target );
			target.EntryId=this.EntryId;
			target.EntryKind=this.EntryKind;
			target.EntryPath=this.EntryPath;
			target.LastModified=this.LastModified;
			target.Description=this.Description;
			target.Notes=this.Notes;
		}
	}
	
	/// <summary>
	/// Extension point for SecuritySystem; the default HandleChanges does nothing and leaves the
	/// result as UnHandled.
	/// </summary>
	public abstract class ChangeHandler2
	{
		#region Extensibility Method Definitions
		/// <summary>
		/// An override may put records into changes, which InitializeRules then reports as a batch,
		/// and may set result to Handled.
		/// </summary>
		public virtual void HandleChanges(SecuritySystem entity, EntitySet<DocumentRecord> entities, List<DocumentRecord> changes, ref HandlingResult result)
		{
		}
		#endregion
	}

	/// <summary>
	/// Top of its hierarchy: it has no parents, and its children are the DocumentRecord rules whose
	/// Code matches SecSysId.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[SecuritySystem]")]
	public class SecuritySystem : SecuritySystemBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Created in the constructor with AttachRule and DetachRule as callbacks, so every add or
		/// remove keeps each rule's SystemParent in step.
		/// </summary>
		private EntitySet<DocumentRecord> _rules;

		private string _secSysId;

		private string _secSysName;

		private void OnCreated()
	    {
	        FileSystemVShellDataContext.OnEntitySaving05(this);
	    }
		
		/// <summary>
		/// Optional; without one, InitializeRules reports nothing.
		/// </summary>
		public ChangeHandler2 Handler = null;

		public System.Object Tag = null;

		/// <summary>
		/// Set to true on the first Rules read so that InitializeRules runs once; setting it back
		/// to false makes the next read run it again.
		/// </summary>
		public System.Boolean ChildrenLoaded;

		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		private System.WeakReference _cachedCopy = null;

		/// <summary>
		/// Gives the handler the rule set and an empty changes list. Only if the handler added
		/// records is RaiseNodeBatch called with them and the set name, after which each of those
		/// records has IsDataInitializing cleared. With no handler, or one that adds nothing, no
		/// batch is raised.
		/// </summary>
		private void InitializeRules(ScriptibleEntity sender, EntitySet<DocumentRecord> entities, string setName)
		{
			List<DocumentRecord> changes = new List<DocumentRecord>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.Handler != null))
			{
				this.Handler.HandleChanges(this, entities, changes, ref result);
			}
			if ((result != HandlingResult.Handled))
			{
				var remainingObjects = new List<DocumentRecord>(entities);
			}
			if ((changes.Count > 0))
			{
				Boolean handled;
				FileSystemVShellDataContext.RaiseNodeBatch(this, changes, setName, out handled);
				foreach (DocumentRecord associatedObject in changes)
				{
					associatedObject.IsDataInitializing = false;
				}
			}
		}

		public Boolean IsReadOnly
		{
			get
			{
				return false;
			}
		}

#region Change Events
		private PropertyChangingEventHandler propertyChangingHandler;
		
		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler h = propertyChangingHandler;
				PropertyChangingEventHandler c;
				do
				{
					c = h;
					PropertyChangingEventHandler d = (PropertyChangingEventHandler)Delegate.Combine(c, value);
					h = Interlocked.CompareExchange(ref propertyChangingHandler, d, c);
				}
				while ((Object) h != c);
			}
			remove
			{
				PropertyChangingEventHandler h = propertyChangingHandler;
				PropertyChangingEventHandler c;
				do
				{
					c = h;
					PropertyChangingEventHandler d = (PropertyChangingEventHandler)Delegate.Remove(c, value);
					h = Interlocked.CompareExchange(ref propertyChangingHandler, d, c);
				}
				while ((Object) h != c);
			}
		}
		
		private PropertyChangedEventHandler propertyChangedHandler;
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler h = propertyChangedHandler;
				PropertyChangedEventHandler c;
				do
				{
					c = h;
					PropertyChangedEventHandler d = (PropertyChangedEventHandler)Delegate.Combine(c, value);
					h = Interlocked.CompareExchange(ref propertyChangedHandler, d, c);
				}
				while ((Object) h != c);
			}
			remove
			{
				PropertyChangedEventHandler h = propertyChangedHandler;
				PropertyChangedEventHandler c;
				do
				{
					c = h;
					PropertyChangedEventHandler d = (PropertyChangedEventHandler)Delegate.Remove(c, value);
					h = Interlocked.CompareExchange(ref propertyChangedHandler, d, c);
				}
				while ((Object) h != c);
			}
		}

		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void RaisePropertyChanged(String propertyName)
		{
			if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
#endregion
		
		/// <summary>
		/// As in the log class, SecSysId must be non-null before this is read.
		/// </summary>
		public override String EntityKey
		{
			get
			{
				return this.SecSysId.ToString();
			}
		}

		public SecuritySystem()
		{
			// The callbacks must be bound before any rule is added, or added rules would not get
			// SystemParent set.
			this._rules = new EntitySet<DocumentRecord>(new Action<DocumentRecord>(this.AttachRule), new Action<DocumentRecord>(this.DetachRule));
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_secSysId", Name="[SecSysID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string SecSysId
		{
			get
			{
				return this._secSysId;
			}
			set
			{
				if ((this._secSysId != value))
				{
					this.RaisePropertyChanging();
					this._secSysId = value;
					this.RaisePropertyChanged("SecSysId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_secSysName", Name="[SecSysName]", DbType="NVarChar(80) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string SecSysName
		{
			get
			{
				return this._secSysName;
			}
			set
			{
				if ((this._secSysName != value))
				{
					this.RaisePropertyChanging();
					this._secSysName = value;
					this.RaisePropertyChanged("SecSysName");
				}
			}
		}

		/// <summary>
		/// Links SecSysId to DocumentRecord.Code. Assigning replaces the set's contents through
		/// Assign, which runs DetachRule and AttachRule for the items involved, and does not reset
		/// ChildrenLoaded.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_680950079", Storage="_rules", OtherKey="Code", ThisKey="SecSysId")]
		public EntitySet<DocumentRecord> Rules
		{
			get
			{
				if ((this.ChildrenLoaded == false))
				{
					// The flag is set before InitializeRules runs, so a Rules read made from
					// inside the handler returns the set without running it again.
					this.ChildrenLoaded = true;
					this.InitializeRules(this, this._rules, "_275277214");
				}
				return this._rules;
			}
			set
			{
				this._rules.Assign(value);
			}
		}
		
		/// <summary>
		/// Raises only PropertyChanging on the system, not PropertyChanged, then points the rule
		/// back at this system.
		/// </summary>
		private void AttachRule(DocumentRecord entity)
		{
			this.RaisePropertyChanging();
			entity.SystemParent = this;
		}
		
		private void DetachRule(DocumentRecord entity)
		{
			this.RaisePropertyChanging();
			entity.SystemParent = null;
		}

		/// <summary>
		/// Always an empty array for a security system.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (this._parents == null)
				{
					List<ScriptibleEntity> foundEntities = new List<ScriptibleEntity>();
					this._parents = foundEntities.ToArray();
				}
				return this._parents;
			}
			set
			{
				if (value == null) this._parents = null;
			}
		}

		public override ScriptibleEntity[] Children
		{
			get
			{
				if (this._children == null)
				{
					List<ScriptibleEntity> foundEntities = new List<ScriptibleEntity>();
					// Reading Rules here runs InitializeRules if it has not yet run. The array is
					// a snapshot taken once, so rules added or removed later are missing until
					// null is assigned to Children.
					foreach (DocumentRecord tempEntity in this.Rules) { foundEntities.Add(tempEntity); }
					this._children = foundEntities.ToArray();
				}
				return this._children;
			}
			set
			{
				if (value == null) this._children = null;
			}
		}

		/// <summary>
		/// Has no parents to leave, so it does nothing.
		/// </summary>
		public override void DetachFromParents()
		{
		}

		public SecuritySystem2 CachedCopy
		{
			get { return this._cachedCopy == null? null : this._cachedCopy.Target as SecuritySystem2; }
			set { this._cachedCopy = new System.WeakReference(value); }
		}

		public SecuritySystem2 CreateCopy(bool keepLinks)
		{
			SecuritySystem2 newDTO= new SecuritySystem2();
			this.CopyInto(newDTO, keepLinks);
			return newDTO;
		}

		public void CopyInto(SecuritySystem2 target, bool keepLinks)
		{
			 this.CopyBaseStateTo(target );
			target.SecSysId=this.SecSysId;
			target.SecSysName=this.SecSysName;
			// ToArray takes a snapshot first, because DetachFromParents below can remove the rule
			// from Rules while the loop is running.
			foreach (DocumentRecord rule in this.Rules.ToArray())
			{
				AccessSecurityRecord newDTO;
				// The first visit to a rule copies it and stores the copy on the rule; later
				// visits reuse that copy, so a rule reached from several parents yields one shared
				// copy.
				if ((rule.IsVisited == false))
				{
				newDTO= rule.CreateCopy(keepLinks);
				rule.CopyReference= newDTO;
				rule.IsVisited = true;
				}
				else
				{
				newDTO= rule.CopyReference;
				}
				target.AccessSecurity.Add(newDTO);
				 // Counts visits across every parent's copy pass. Example: a rule whose Parents
				 // has length 2 is copied on the first visit with count 1 and no detach, then
				 // reused on the second visit with count 2, and is detached then if keepLinks is
				 // false. A rule with one parent is detached on its first visit.
				 rule.visitCount++;
				if (((keepLinks == false) 
							&& (rule.visitCount == rule.Parents.Length)))
				{
					rule.DetachFromParents();
				}
			}
		}
	}

	/// <summary>
	/// Link row with a two-part primary key, FileID plus ReferenceID, both of which are also
	/// foreign keys to FileWebUrl2. Placeholder holds the nullable [Dumy] column.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[WebUrlGraph]")]
	public class WebUrlGraph : WebUrlBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private EntityRef<FileWebUrl2> _fileEntity;
		
		private EntityRef<FileWebUrl2> _referenceEntity;

		private string _fileId;

		private string _referenceId;

		private string _placeholder;
		
	    private void OnCreated()
	    {
	        FileSystemVShellDataContext.OnEntitySaving07(this);
	    }

		public Boolean IsReadOnly
		{
			get
			{
				return false;
			}
		}

#region Change Events
		private PropertyChangingEventHandler propertyChangingHandler;
		
		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler h = propertyChangingHandler;
				PropertyChangingEventHandler c;
				do
				{
					c = h;
					PropertyChangingEventHandler d = (PropertyChangingEventHandler)Delegate.Combine(c, value);
					h = Interlocked.CompareExchange(ref propertyChangingHandler, d, c);
				}
				while ((Object) h != c);
			}
			remove
			{
				PropertyChangingEventHandler h = propertyChangingHandler;
				PropertyChangingEventHandler c;
				do
				{
					c = h;
					PropertyChangingEventHandler d = (PropertyChangingEventHandler)Delegate.Remove(c, value);
					h = Interlocked.CompareExchange(ref propertyChangingHandler, d, c);
				}
				while ((Object) h != c);
			}
		}
		
		private PropertyChangedEventHandler propertyChangedHandler;
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler h = propertyChangedHandler;
				PropertyChangedEventHandler c;
				do
				{
					c = h;
					PropertyChangedEventHandler d = (PropertyChangedEventHandler)Delegate.Combine(c, value);
					h = Interlocked.CompareExchange(ref propertyChangedHandler, d, c);
				}
				while ((Object) h != c);
			}
			remove
			{
				PropertyChangedEventHandler h = propertyChangedHandler;
				PropertyChangedEventHandler c;
				do
				{
					c = h;
					PropertyChangedEventHandler d = (PropertyChangedEventHandler)Delegate.Remove(c, value);
					h = Interlocked.CompareExchange(ref propertyChangedHandler, d, c);
				}
				while ((Object) h != c);
			}
		}

		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void RaisePropertyChanged(String propertyName)
		{
			if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
#endregion
		
		public override String EntityKey
		{
			get
			{
				// Joins the two key parts with a colon, so FileId "a" and ReferenceId "b" give
				// "a:b". Both parts must be non-null, or ToString throws.
				return this.FileId.ToString() + ":" + this.ReferenceId.ToString();
			}
		}

		public System.Object Tag = null;

		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		private System.WeakReference _cachedCopy = null;
		public WebUrlGraph()
		{
			this._fileEntity = default(EntityRef<FileWebUrl2>);
			this._referenceEntity = default(EntityRef<FileWebUrl2>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fileId", Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId
		{
			get
			{
				return this._fileId;
			}
			set
			{
				if ((this._fileId != value))
				{
					this.RaisePropertyChanging();
					this._fileId = value;
					this.RaisePropertyChanged("FileId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_referenceId", Name="[ReferenceID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ReferenceId
		{
			get
			{
				return this._referenceId;
			}
			set
			{
				if ((this._referenceId != value))
				{
					this.RaisePropertyChanging();
					this._referenceId = value;
					this.RaisePropertyChanged("ReferenceId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_placeholder", Name="[Dumy]", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Placeholder
		{
			get
			{
				return this._placeholder;
			}
			set
			{
				if ((this._placeholder != value))
				{
					this.RaisePropertyChanging();
					this._placeholder = value;
					this.RaisePropertyChanged("Placeholder");
				}
			}
		}
		
		/// <summary>
		/// Joins FileId to FileWebUrl2.FileId; this row is kept in that file's RelatedItems
		/// collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_195319816", Storage="_fileEntity", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileWebUrl2 File
		{
			get
			{
				return this._fileEntity.Entity;
			}
			set
			{
				FileWebUrl2 previousValue = this._fileEntity.Entity;
				if (((previousValue != value) 
							|| (this._fileEntity.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						this._fileEntity.Entity = null;
						previousValue.RelatedItems.Remove(this);
					}
					this._fileEntity.Entity = value;
					if ((value != null))
					{
						value.RelatedItems.Add(this);
						// Writes the key field directly, so no FileId change events are raised
						// when the file is set or cleared.
						this._fileId = value.FileId;
					}
					else
					{
						this._fileId = default(string);
					}
					this.RaisePropertyChanged("File");
				}
			}
		}
		
		public override FileEntityBase2 SourceLink
		{
			get
			{
				return this.File;
			}
		}
		
		/// <summary>
		/// Also targets FileWebUrl2, keyed by ReferenceId. A file lists rows where it is File in
		/// RelatedItems and rows where it is Reference in Mirrors.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_909028281", Storage="_referenceEntity", ThisKey="ReferenceId", OtherKey="FileId", IsForeignKey=true)]
		public FileWebUrl2 Reference
		{
			get
			{
				return this._referenceEntity.Entity;
			}
			set
			{
				FileWebUrl2 previousValue = this._referenceEntity.Entity;
				if (((previousValue != value) 
							|| (this._referenceEntity.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						this._referenceEntity.Entity = null;
						previousValue.Mirrors.Remove(this);
					}
					this._referenceEntity.Entity = value;
					if ((value != null))
					{
						value.Mirrors.Add(this);
						// As with File, the key is written directly and raises no ReferenceId
						// change events.
						this._referenceId = value.FileId;
					}
					else
					{
						this._referenceId = default(string);
					}
					this.RaisePropertyChanged("Reference");
				}
			}
		}
		
		public override FileEntityBase2 TargetLink
		{
			get
			{
				return this.Reference;
			}
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (this._parents == null)
				{
					List<ScriptibleEntity> foundEntities = new List<ScriptibleEntity>();
					// Order is File then Reference. If both point to the same object, it appears
					// twice and the array length is 2.
					if (this.File != null) foundEntities.Add(this.File);
					if (this.Reference != null) foundEntities.Add(this.Reference);
					this._parents = foundEntities.ToArray();
				}
				return this._parents;
			}
			set
			{
				if (value == null) this._parents = null;
			}
		}

		public override ScriptibleEntity[] Children
		{
			get
			{
				if (this._children == null)
				{
					List<ScriptibleEntity> foundEntities = new List<ScriptibleEntity>();
					this._children = foundEntities.ToArray();
				}
				return this._children;
			}
			set
			{
				if (value == null) this._children = null;
			}
		}

		public override void DetachFromParents()
		{
			// Clearing both associations also sets both key parts to null, after which reading
			// EntityKey throws.
			this.File = null;
			this.Reference = null;
		}

		public WebUrlGraph2 CachedCopy
		{
			// Returns null if nothing was cached, if the copy was collected, or if the stored
			// object is not a WebUrlGraph2.
			get { return this._cachedCopy == null? null : this._cachedCopy.Target as WebUrlGraph2; }
			set { this._cachedCopy = new System.WeakReference(value); }
		}

		public WebUrlGraph2 CreateCopy(bool keepLinks)
		{
			WebUrlGraph2 newDTO= new WebUrlGraph2();
			this.CopyInto(newDTO, keepLinks);
			return newDTO;
		}

		public void CopyInto(WebUrlGraph2 target, bool keepLinks)
		{
			 // Copies the base state, the two key values and Placeholder only. The File and
			 // Reference entities are not copied, and keepLinks is not read.
			 this.CopyBaseStateTo(target );
			target.FileId=this.FileId;
			target.ReferenceId=this.ReferenceId;
			target.Placeholder=this.Placeholder;
		}
	}
}
