/*
 * Maps two LINQ to SQL entities, VersionRecord on table FileSys.[FileBackupDomain] and
 * FileBackupStore on FileSys.[FileBackupStore], whose setters keep each foreign key and its
 * association object in step from both sides. The first read of a child collection (Stores or
 * Items) runs once through an optional change handler and reports any changes it collects to
 * FileSystemVShellDataContext. Parents and Children build cached arrays that the copy passes use.
 * CopyTo walks a record's children and uses each child's IsVisited, visitCount and weak Copy or
 * Snapshot reference so that a shared child is copied only once per pass.
 * KeyedEntityBase.ResetVisited clears those marks before another pass.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	
	
	// 架构: FileSys, 名称: FileBackupDomain
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileBackupDomain]")]
	public class VersionRecord : DomainRecordBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging
		/// raise, so listeners learn only that some property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _DomainID;
		
		private EntityRef<FileSystemTypeRecord> _FileSystem;
		
		private EntityRef<FolderEntry2> _Entry;
		
		/// <summary>
		/// Value of the EntryID foreign key; the Entry setter keeps it equal to Entry.Name, or null
		/// when Entry is cleared.
		/// </summary>
		private Link<string> _EntryID;
		
		private Link<string> _FileSysID;
		
		private string _DomainName;
		
		private string _DomainType;
		
		private string _EncodingType;

		/// <summary>
		/// Child stores; the constructor wires it to attach_Stores and detach_Stores.
		/// </summary>
		private EntitySet<FileBackupStore> _Stores;

		/// <summary>
		/// Runs as the last constructor step, so RaiseTicketChange receives an instance whose
		/// _Stores set already exists.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseTicketChange(this);
		}

		/// <summary>
		/// Lets ChangeHandler fill the changes list. With no handler, or one that adds nothing,
		/// changes stays empty and no batch is raised. Every item the handler adds leaves with
		/// IsDataInitializing set to false.
		/// </summary>
		private void ProcessStores(ScriptibleEntity sender, EntitySet<FileBackupStore > entities, string setName)
		{
			List<FileBackupStore > changes = new List<FileBackupStore >();
			HandlingResult action = HandlingResult.UnHandled;
			if (ChangeHandler != null) ChangeHandler.ProcessChildChanges(this, entities, changes, ref action);
			if (action != HandlingResult.Handled)
			{
				// 启用了主动加载转换
				List<FileBackupStore> actuals = new List<FileBackupStore>(entities);
			}
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRuleBatch(this, changes, setName, out handled);
				foreach (var change in changes)
					change.IsDataInitializing = false;
			}
		}

		public bool HasPendingChanges
		{
			get
			{
				return false;
			}
		}

		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void OnPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// DomainId is already a string, so this returns it unchanged; it throws
		/// NullReferenceException while DomainId is still null, as on a newly constructed record.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this.DomainId.ToString();
			}	
		}
		
		/// <summary>
		/// Optional hook. It is consulted only when Stores is first read, and on any later read
		/// after StoresLoaded is reset to false.
		/// </summary>
		public ChangeHandlerBase ChangeHandler = null;
		
		/// <SUMMARY>
		/// Save Extended Information while Convert/Synchronize from DataContext 1 to DataContext 2

		/// </SUMMARY>
		public object UserData = null;
		
		/// <summary>
		/// Set to true by the first Stores read. Setting it back to false makes the next read run
		/// ProcessStores again.
		/// </summary>
		public bool StoresLoaded = false;
		
		/// <summary>
		/// Lazily built caches for Parents and Children. They are rebuilt only after being set to
		/// null.
		/// </summary>
		private ScriptibleEntity[] _parents = null;
		private ScriptibleEntity[] _children = null;
		
		/// <summary>
		/// A weak reference, so a copy recorded here can still be collected; after that, Copy reads
		/// back null.
		/// </summary>
		private System.WeakReference _copyRef = null;

        #region 构造函数
        /// <summary>
        /// The attach and detach callbacks make any store added to or removed from Stores point its
        /// Domain2 at this record or at null.
        /// </summary>
        public VersionRecord()
		{
			this._FileSystem = default(EntityRef<FileSystemTypeRecord>);
			this._Entry = default(EntityRef<FolderEntry2>);
			this._Stores = new EntitySet<FileBackupStore>(new Action<FileBackupStore>(this.attach_Stores), new Action<FileBackupStore>(this.detach_Stores));
			OnCreated();
		}
		#endregion

		/// <summary>
		/// Primary key. Like every scalar setter here, it compares strings by value and raises the
		/// change events only when the value actually differs.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[DomainID]", Storage="_DomainID", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string DomainId
		{
			get
			{
				return this._DomainID;
			}
			set
			{
				if ((this._DomainID != value))
				{
					this.OnPropertyChanging();
					this._DomainID = value;
					this.OnPropertyChanged("DomainId");
				}
			}
		}
		
		/// <summary>
		/// With UpdateCheck.WhenChanged, this column joins the optimistic concurrency check only
		/// when it has been modified.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[EntryID]", Storage="_EntryID", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EntryId
		{
			get
			{
				return this._EntryID.Value;
			}
			set
			{
				if ((this._EntryID.Value != value))
				{
					// While the Entry association is loaded or assigned, only an equal value is
					// accepted and any other value throws. Setting the Entry association instead
					// writes the link directly and changes the id.
					if (this._Entry.HasLoadedOrAssignedValue)
					{
						throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPropertyChanging();
					this._EntryID.Value = value;
					this.OnPropertyChanged("EntryId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileSysID]", Storage="_FileSysID", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FileSysId
		{
			get
			{
				return this._FileSysID.Value;
			}
			set
			{
				if ((this._FileSysID.Value != value))
				{
					// Same rule as EntryId; while FileSystem is loaded or assigned, change the file
					// system through the FileSystem association.
					if (this._FileSystem.HasLoadedOrAssignedValue)
					{
						throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPropertyChanging();
					this._FileSysID.Value = value;
					this.OnPropertyChanged("FileSysId");
				}
			}
		}
		
		/// <summary>
		/// The setter checks neither null nor the 50-character limit; such values reach the
		/// database only when changes are submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[DomainName]", Storage="_DomainName", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string DomainName
		{
			get
			{
				return this._DomainName;
			}
			set
			{
				if ((this._DomainName != value))
				{
					this.OnPropertyChanging();
					this._DomainName = value;
					this.OnPropertyChanged("DomainName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[DomainType]", Storage="_DomainType", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string DomainType
		{
			get
			{
				return this._DomainType;
			}
			set
			{
				if ((this._DomainType != value))
				{
					this.OnPropertyChanging();
					this._DomainType = value;
					this.OnPropertyChanged("DomainType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[EncodingType]", Storage="_EncodingType", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EncodingType
		{
			get
			{
				return this._EncodingType;
			}
			set
			{
				if ((this._EncodingType != value))
				{
					this.OnPropertyChanging();
					this._EncodingType = value;
					this.OnPropertyChanged("EncodingType");
				}
			}
		}

		/// <summary>
		/// Links FileSysId to FileSystemTypeRecord.Key; this record is listed in that parent's
		/// FileSysItems.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1552771046", Storage="_FileSystem", ThisKey="FileSysId", OtherKey="Key", IsForeignKey=true)]
		public FileSystemTypeRecord FileSystem
		{
			get
			{
				return this._FileSystem.Entity;
			}
			set
			{
				FileSystemTypeRecord previousValue = this._FileSystem.Entity;
				// The second test lets the first assignment run even when value equals the current
				// entity (for example null to null), which marks the reference as assigned and
				// sets the key.
				if (((previousValue != value) 
							|| (this._FileSystem.HasLoadedOrAssignedValue == false)))
				{
					this.OnPropertyChanging();
					if ((previousValue != null))
					{
						// The entity is cleared before the old parent's list is touched, the same
						// ordering that makes the echoed call harmless in FileBackupStore.Domain2.
						this._FileSystem.Entity = null;
						previousValue.FileSysItems.Remove(this);
					}
					this._FileSystem.Entity = value;
					if ((value != null))
					{
						value.FileSysItems.Add(this);
						// The key follows the new parent, so after FileSystem = p, FileSysId
						// equals p.Key and the FileSysId setter will throw on any other value.
						this._FileSysID.Value = value.Key;
					}
					else
					{
						this._FileSysID.Value = default(string);
					}
					this.OnPropertyChanged("FileSystem");
				}
			}
		}
		
		/// <summary>
		/// Exposes FileSystem through the base type; it is null while no file system is linked.
		/// </summary>
		public override KeyValueBase DomainKindLink
		{
			get
			{
				return this.FileSystem;
			}
		}
		
		/// <summary>
		/// Links EntryId to FolderEntry2.Name; this record is listed in that entry's Notes2.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__2032189247", Storage="_Entry", ThisKey="EntryId", OtherKey="Name", IsForeignKey=true)]
		public FolderEntry2 Entry
		{
			get
			{
				return this._Entry.Entity;
			}
			set
			{
				FolderEntry2 previousValue = this._Entry.Entity;
				if (((previousValue != value) 
							|| (this._Entry.HasLoadedOrAssignedValue == false)))
				{
					this.OnPropertyChanging();
					if ((previousValue != null))
					{
						this._Entry.Entity = null;
						previousValue.Notes2.Remove(this);
					}
					this._Entry.Entity = value;
					if ((value != null))
					{
						value.Notes2.Add(this);
						this._EntryID.Value = value.Name;
					}
					else
					{
						this._EntryID.Value = default(string);
					}
					this.OnPropertyChanged("Entry");
				}
			}
		}
		
		public override RecordBase OwnerLink
		{
			get
			{
				return this.Entry;
			}
		}
		
		/// <summary>
		/// Holds the stores whose DomainId equals this record's DomainId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1673636076", Storage="_Stores", OtherKey="DomainId", ThisKey="DomainId")]
		public EntitySet<FileBackupStore> Stores
		{
			get
			{
				// The flag is set before ProcessStores runs, so a Stores read made from inside the
				// handler returns the set without starting the processing again.
				if ((this.StoresLoaded == false))
				{
					this.StoresLoaded = true;
					ProcessStores(this, _Stores, "_243820235");
				}
				
				return this._Stores;
			}
			set
			{
				// Replaces the current contents with value's. Each store added this way passes
				// through attach_Stores and so gets Domain2 set to this record.
				this._Stores.Assign(value);
			}
		}
		
		/// <summary>
		/// The Domain2 setter adds the store back into Stores; see FileBackupStore.Domain2 for why
		/// that echoed call changes nothing.
		/// </summary>
		private void attach_Stores(FileBackupStore entity)
		{
			this.OnPropertyChanging();
			entity.Domain2 = this;
		}
		
		private void detach_Stores(FileBackupStore entity)
		{
			this.OnPropertyChanging();
			entity.Domain2 = null;
		}

		/// <summary>
		/// Built on first read in the order FileSystem, then Entry, giving 0 to 2 items. The array
		/// stays cached even if those links change later. Only assigning null clears it; any other
		/// assigned value is ignored.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (_parents == null)
				{
					var FkAssociations = new List<ScriptibleEntity>();
					if (this.FileSystem != null) FkAssociations.Add((ScriptibleEntity)this.FileSystem);
					if (this.Entry != null) FkAssociations.Add((ScriptibleEntity)this.Entry);
					_parents = FkAssociations.ToArray();
				}
				return _parents;
			}
			set
			{
				if (value == null) _parents = null;
			}
		}
		
		/// <summary>
		/// The first read goes through Stores, so it may also run ProcessStores.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if (_children == null)
				{
					var FkReferences = new List<ScriptibleEntity>();
					foreach (FileBackupStore store in this.Stores) FkReferences.Add((ScriptibleEntity)store);
					_children = FkReferences.ToArray();
				}
				return _children;
			}
			set
			{
				if (value == null) _children = null;
			}
		}
		
		/// <summary>
		/// Both changes go through the association setters, so this record leaves both parents'
		/// collections and both foreign keys become null.
		/// </summary>
		public override void DetachFromParents()
		{
			this.FileSystem = null;
			this.Entry = null;
		}

		/// <summary>
		/// Returns null if no copy was ever recorded or if the copy has been collected.
		/// </summary>
		public FileBackupDomain Copy
		{
			get
			{
				return _copyRef != null ? _copyRef.Target as FileBackupDomain : null;
			}
			set
			{
				_copyRef = new System.WeakReference(value);
			}
		}

		public FileBackupDomain CreateCopy(bool preserveLinks)
		{
			FileBackupDomain target = new FileBackupDomain();
			CopyTo(target, preserveLinks);
			return target;
		}
	
		/// <summary>
		/// Copies the base state and scalar columns, then attaches a copy of each store. A store
		/// shared with another parent is copied only once per pass.
		/// </summary>
		public void CopyTo(FileBackupDomain target, bool preserveLinks)
		{
			this.CopyBaseStateTo(target);
			target.DomainId = this.DomainId;
			target.EntryId = this.EntryId;
			target.FileSysId = this.FileSysId;
			target.DomainName = this.DomainName;
			target.DomainType = this.DomainType;
			target.EncodingType = this.EncodingType;
			// A snapshot is needed because DetachFromParents below sets Domain2 to null, which
			// removes the store from this.Stores while the loop runs.
			FileBackupStore[] items = this.Stores.ToArray();
			foreach (FileBackupStore item in items)
			{
				FileBackupStore2 copy;
				// The first visit in a pass creates and records the copy. Later visits reuse
				// item.Copy, so the marks must be cleared (for example by ResetVisited) before the
				// next pass.
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(preserveLinks);
					item.Copy = copy;
					item.IsVisited = true;
				}
				else
				{
					copy = item.Copy;
				}
				target.FileBackups.Add(copy);
				item.visitCount++;
				// Example: a store linked to both a domain and a folder has Parents.Length 2. The
				// first visit makes visitCount 1 and keeps its links. The second visit makes it 2
				// and, unless preserveLinks is true, detaches it from both parents.
				if (!preserveLinks && item.visitCount == item.Parents.Length) item.DetachFromParents();
			}
		}
	}

    /// <summary>
    /// The default ProcessChanges adds nothing and leaves result as it is, so
    /// FileBackupStore.ProcessItems then raises no batch.
    /// </summary>
    public abstract class ChangeProcessor2
    {
        public virtual void ProcessChanges(FileBackupStore entity, EntitySet<FileBackup2> entities, List<FileBackup2> changes, ref HandlingResult result) { }
    }

	// 架构: FileSys, 名称: FileBackupStore
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileBackupStore]")]
	public class FileBackupStore : StoreRecordBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _StoreID;

		private EntityRef<VersionRecord> _Domain;

		private EntityRef<Folder2> _Folder;
		
		/// <summary>
		/// Value of the DomainID foreign key; the Domain2 setter keeps it equal to the domain's
		/// DomainId.
		/// </summary>
		private Link<string> _DomainID;
		
		private Link<string> _FolderID;

		/// <summary>
		/// Backs IsDefault; the property name differs from the IsStoreActive column it maps.
		/// </summary>
		private bool _IsStoreActive;

		private string _RootName;

		private EntitySet<FileBackup2> _Items;

		/// <summary>
		/// Called at the end of the constructor, after _Items exists, and reports the new store to
		/// RaiseRuleChange.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRuleChange(this);
		}

		/// <summary>
		/// Same flow as VersionRecord.ProcessStores, but the collected FileBackup2 changes go to
		/// RaiseObjectBatch.
		/// </summary>
		private void ProcessItems(ScriptibleEntity sender, EntitySet<FileBackup2 > entities, string setName)
		{
			List<FileBackup2 > changes = new List<FileBackup2 >();
			HandlingResult action = HandlingResult.UnHandled;
			if (ChangeHandler != null) ChangeHandler.ProcessChanges(this, entities, changes, ref action);
			if (action != HandlingResult.Handled)
			{
				// 启用了主动加载转换
				List<FileBackup2> actuals = new List<FileBackup2>(entities);
			}
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseObjectBatch(this, changes, setName, out handled);
				foreach (var change in changes)
					change.IsDataInitializing = false;
			}
		}

		public bool HasPendingChanges
		{
			get
			{
				return false;
			}
		}

		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void OnPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey
		{
			get
			{
				return this.StoreId.ToString();
			}	
		}
		
		public ChangeProcessor2 ChangeHandler = null;
		
		/// <SUMMARY>
		/// Save Extended Information while Convert/Synchronize from DataContext 1 to DataContext 2

		/// </SUMMARY>
		public object UserData = null;
		
		/// <summary>
		/// Set to true by the first Items read; resetting it to false makes the next read run
		/// ProcessItems again.
		/// </summary>
		public bool ItemsLoaded = false;
		
		private ScriptibleEntity[] _parents = null;
		private ScriptibleEntity[] _children = null;
		
		private System.WeakReference _copyRef = null;

        #region 构造函数
        /// <summary>
        /// The Items callbacks make any FileBackup2 added or removed point its Store at this record
        /// or at null.
        /// </summary>
        public FileBackupStore()
		{
			this._Domain = default(EntityRef<VersionRecord>);
			this._Folder = default(EntityRef<Folder2>);
			this._Items = new EntitySet<FileBackup2>(new Action<FileBackup2>(this.attach_Items), new Action<FileBackup2>(this.detach_Items));
			OnCreated();
		}
		#endregion

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[StoreID]", Storage="_StoreID", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string StoreId
		{
			get
			{
				return this._StoreID;
			}
			set
			{
				if ((this._StoreID != value))
				{
					this.OnPropertyChanging();
					this._StoreID = value;
					this.OnPropertyChanged("StoreId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[DomainID]", Storage="_DomainID", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string DomainId
		{
			get
			{
				return this._DomainID.Value;
			}
			set
			{
				if ((this._DomainID.Value != value))
				{
					// While the domain reference is loaded or assigned, change the domain through Domain2.
					if (this._Domain.HasLoadedOrAssignedValue)
					{
						throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPropertyChanging();
					this._DomainID.Value = value;
					this.OnPropertyChanged("DomainId");
				}
			}
		}
		
		/// <summary>
		/// Property and column names differ here: StoreName reads and writes the FolderID column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FolderID]", Storage="_FolderID", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreName
		{
			get
			{
				return this._FolderID.Value;
			}
			set
			{
				if ((this._FolderID.Value != value))
				{
					// Holds the FolderID foreign key, which must match Folder.Name; while Folder is
					// loaded or assigned it can only be changed through Folder.
					if (this._Folder.HasLoadedOrAssignedValue)
					{
						throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPropertyChanging();
					this._FolderID.Value = value;
					this.OnPropertyChanged("StoreName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[IsStoreActive]", Storage="_IsStoreActive", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsDefault
		{
			get
			{
				return this._IsStoreActive;
			}
			set
			{
				if ((this._IsStoreActive != value))
				{
					this.OnPropertyChanging();
					this._IsStoreActive = value;
					this.OnPropertyChanged("IsDefault");
				}
			}
		}
		
		/// <summary>
		/// StoreKind maps the RootName column, which holds at most 80 characters; the setter does
		/// not enforce that limit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RootName]", Storage="_RootName", DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreKind
		{
			get
			{
				return this._RootName;
			}
			set
			{
				if ((this._RootName != value))
				{
					this.OnPropertyChanging();
					this._RootName = value;
					this.OnPropertyChanged("StoreKind");
				}
			}
		}

		/// <summary>
		/// Links DomainId to VersionRecord.DomainId and pairs with VersionRecord.Stores.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__377849108", Storage="_Domain", ThisKey="DomainId", OtherKey="DomainId", IsForeignKey=true)]
		public VersionRecord Domain2
		{
			get
			{
				return this._Domain.Entity;
			}
			set
			{
				VersionRecord previousValue = this._Domain.Entity;
				if (((previousValue != value) 
							|| (this._Domain.HasLoadedOrAssignedValue == false)))
				{
					this.OnPropertyChanging();
					if ((previousValue != null))
					{
						// Tracing Domain2 = v: Entity is set to v before v.Stores.Add(this). Add
						// calls attach_Stores, which sets Domain2 = v again; that call finds
						// previousValue already equal to v and the reference assigned, so it does
						// nothing.
						this._Domain.Entity = null;
						previousValue.Stores.Remove(this);
					}
					this._Domain.Entity = value;
					if ((value != null))
					{
						value.Stores.Add(this);
						this._DomainID.Value = value.DomainId;
					}
					else
					{
						this._DomainID.Value = default(string);
					}
					this.OnPropertyChanged("Domain2");
				}
			}
		}
		
		/// <summary>
		/// Exposes Domain2 through the base type DomainRecordBase.
		/// </summary>
		public override DomainRecordBase Domain
		{
			get
			{
				return this.Domain2;
			}
		}
		
		/// <summary>
		/// Links StoreName, the FolderID column, to Folder2.Name; this store is listed in that
		/// folder's Files.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__2037583383", Storage="_Folder", ThisKey="StoreName", OtherKey="Name", IsForeignKey=true)]
		public Folder2 Folder
		{
			get
			{
				return this._Folder.Entity;
			}
			set
			{
				Folder2 previousValue = this._Folder.Entity;
				if (((previousValue != value) 
							|| (this._Folder.HasLoadedOrAssignedValue == false)))
				{
					this.OnPropertyChanging();
					if ((previousValue != null))
					{
						this._Folder.Entity = null;
						previousValue.Files.Remove(this);
					}
					this._Folder.Entity = value;
					if ((value != null))
					{
						value.Files.Add(this);
						this._FolderID.Value = value.Name;
					}
					else
					{
						this._FolderID.Value = default(string);
					}
					this.OnPropertyChanged("Folder");
				}
			}
		}
		
		/// <summary>
		/// Exposes Folder through the base type FileEntity.
		/// </summary>
		public override FileEntity DomainHandle
		{
			get
			{
				return this.Folder;
			}
		}

		/// <summary>
		/// Holds the FileBackup2 rows whose Label equals this store's StoreId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_201749966", Storage="_Items", OtherKey="Label", ThisKey="StoreId")]
		public EntitySet<FileBackup2> Items
		{
			get
			{
				if ((this.ItemsLoaded == false))
				{
					this.ItemsLoaded = true;
					ProcessItems(this, _Items, "_1543464279");
				}
				
				return this._Items;
			}
			set
			{
				this._Items.Assign(value);
			}
		}
		
		/// <summary>
		/// Called by _Items on add; setting Store links the item back to this store.
		/// </summary>
		private void attach_Items(FileBackup2 entity)
		{
			this.OnPropertyChanging();
			entity.Store = this;
		}
		
		private void detach_Items(FileBackup2 entity)
		{
			this.OnPropertyChanging();
			entity.Store = null;
		}

		/// <summary>
		/// Built on first read in the order Domain2, then Folder, and cached in the same way as
		/// VersionRecord.Parents.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (_parents == null)
				{
					var FkAssociations = new List<ScriptibleEntity>();
					if (this.Domain2 != null) FkAssociations.Add((ScriptibleEntity)this.Domain2);
					if (this.Folder != null) FkAssociations.Add((ScriptibleEntity)this.Folder);
					_parents = FkAssociations.ToArray();
				}
				return _parents;
			}
			set
			{
				if (value == null) _parents = null;
			}
		}
		
		/// <summary>
		/// The first read goes through Items, so it may also run ProcessItems.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if (_children == null)
				{
					var FkReferences = new List<ScriptibleEntity>();
					foreach (FileBackup2 backup in this.Items) FkReferences.Add((ScriptibleEntity)backup);
					_children = FkReferences.ToArray();
				}
				return _children;
			}
			set
			{
				if (value == null) _children = null;
			}
		}
		
		public override void DetachFromParents()
		{
			this.Domain2 = null;
			this.Folder = null;
		}

		public FileBackupStore2 Copy
		{
			get
			{
				return _copyRef != null ? _copyRef.Target as FileBackupStore2 : null;
			}
			set
			{
				_copyRef = new System.WeakReference(value);
			}
		}

		public FileBackupStore2 CreateCopy(bool preserveLinks)
		{
			FileBackupStore2 target = new FileBackupStore2();
			CopyTo(target, preserveLinks);
			return target;
		}
	
		/// <summary>
		/// Follows the same pass rules as VersionRecord.CopyTo, but each item is copied with
		/// CreateSnapshot and recorded in its Snapshot property.
		/// </summary>
		public void CopyTo(FileBackupStore2 target, bool preserveLinks)
		{
			this.CopyBaseStateTo(target);
			target.StoreId = this.StoreId;
			target.DomainId = this.DomainId;
			target.StoreName = this.StoreName;
			target.IsDefault = this.IsDefault;
			target.StoreKind = this.StoreKind;
			// Snapshot taken because DetachFromParents can remove the item from this.Items during
			// the loop.
			FileBackup2[] items = this.Items.ToArray();
			foreach (FileBackup2 item in items)
			{
				FileBackup copy;
				if (!item.IsVisited)
				{
					copy = item.CreateSnapshot(preserveLinks);
					item.Snapshot = copy;
					item.IsVisited = true;
				}
				else
				{
					copy = item.Snapshot;
				}
				target.FileBackups.Add(copy);
				item.visitCount++;
				if (!preserveLinks && item.visitCount == item.Parents.Length) item.DetachFromParents();
			}
		}
	}

    /// <summary>
    /// Empty default hooks, one for each FileBrowseable child set; a subclass overrides only the
    /// ones it needs, and any it leaves alone add no changes.
    /// </summary>
    public abstract class ChildChangeProcessor
    {
        public virtual void ProcessItemChanges(FileBrowseable entity, EntitySet<FileCustomAppData2> entities, List<FileCustomAppData2> changes, ref HandlingResult result) { }
        public virtual void ProcessFolderChanges(FileBrowseable entity, EntitySet<FileMicrosoftOffice> entities, List<FileMicrosoftOffice> changes, ref HandlingResult result) { }
        public virtual void ProcessChildChanges(FileBrowseable entity, EntitySet<FileWebUrl2> entities, List<FileWebUrl2> changes, ref HandlingResult result) { }
    }

	/// <summary>
	/// Base for entities identified by a string Key and SecondaryKey.
	/// </summary>
	public abstract class KeyedEntityBase : TableRecord
	{
		public abstract override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public abstract override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		public abstract string Key { get; set; }
		
		public abstract string SecondaryKey { get; set; }
		
		public abstract FileRecordBase2 KeyInfo { get; }

		/// <summary>
		/// Uses ordinal string equality, so two null keys count as equal; passing null for other
		/// throws NullReferenceException.
		/// </summary>
		public bool HasSameKey(KeyedEntityBase other)
		{
			return this.Key == other.Key;
		}

		/// <summary>
		/// Copies the base state first, then both keys, overwriting whatever other held before.
		/// </summary>
		public virtual void CopyKeysTo(KeyedEntityBase other)
		{
			this.CopyBaseStateTo(other);
			other.Key = this.Key;
			other.SecondaryKey = this.SecondaryKey;
		}
		
        /// <summary>
        /// Clears the copy-pass marks for this entity and, through Children, for everything below
        /// it. Reading Children may build it lazily and load child sets.
        /// </summary>
        public override void ResetVisited()
        {
            // Recursion goes only into entities still marked visited, so an already-reset shared
            // child stops the walk and each entity is reset once per call.
            if (IsVisited)
            {
				IsVisited = false;
				visitCount = 0;
				ScriptibleEntity[] children = Children;
                for (int i = 0; i < children.Length; i++) children[i].ResetVisited();
            }
        }
	}
}
#pragma warning restore 1591
