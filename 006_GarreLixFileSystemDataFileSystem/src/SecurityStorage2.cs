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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[SecurityStorage]")]
	public class SecurityStorage2 : StoreBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;

		private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

		private EntityRef<AccountSystem> _AccountSystem;

		private EntityRef<ApplContext> _ApplicationContext;

		private string _StoreId;

		private Link<System.String> _AccountSystemId;

		private Link<System.String> _ApplicationContextId;

		private bool _AllocationFailed;

		private bool _IsStoreActive;

		private bool _IsUpdatePending;

		private string _StoreEntry;

		private string _StoreEntryDisplay;

		private string _StoreEntryKind;

		private string _StoreEntryKindDisplay;

		private string _StoreName;

		private System.Nullable<bool> _IsDefaultStore;

		private System.Nullable<bool> _IsStoreAvailable;

		private string _StorePath;

		private string _StoreRoot;

		private string _TempFilePath;

		private EntitySet<SecurityDomain> _Entries;

		private EntitySet<SecurityStorageLog2> _Accesses;
		#region Extensibility Method Definitions
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType43Single(this);
		}

		private void OnEntriesLoading(ScriptibleEntity sender, EntitySet<SecurityDomain> entities, string key)
		{
			List<SecurityDomain> loaded = new List<SecurityDomain>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((parentContext != null))
			{
				parentContext.HandleSitesChanging(this, entities, loaded, ref result);
			}
			if ((result != HandlingResult.Handled))
			{
				List<SecurityDomain> existing = new List<SecurityDomain>(entities);
			}
			if ((loaded.Count > 0))
			{
				bool cancel;
				FileSystemVShellDataContext.RaiseRecordType41List(this, loaded, key, out cancel);
				foreach (SecurityDomain e in loaded)
				{
					e.IsDataInitializing = false;
				}
			}
		}

		private void OnAccessesLoading(ScriptibleEntity sender, EntitySet<SecurityStorageLog2> entities, string key)
		{
			List<SecurityStorageLog2> loaded = new List<SecurityStorageLog2>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((parentContext != null))
			{
				parentContext.HandleStorageLogsChanging(this, entities, loaded, ref result);
			}
			if ((result != HandlingResult.Handled))
			{
				List<SecurityStorageLog2> existing = new List<SecurityStorageLog2>(entities);
			}
			if ((loaded.Count > 0))
			{
				bool cancel;
				FileSystemVShellDataContext.OnEntitiesSaving03(this, loaded, key, out cancel);
				foreach (SecurityStorageLog2 e in loaded)
				{
					e.IsDataInitializing = false;
				}
			}
		}
		#endregion

		public bool IsLocked
		{
			get
			{
				return false;
			}
		}

		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler propertyChanging = propertyChangingHandler;
				PropertyChangingEventHandler propertyChanging2;
				do
				{
					propertyChanging2 = propertyChanging;
					PropertyChangingEventHandler value2 = (PropertyChangingEventHandler)Delegate.Combine(propertyChanging2, value);
					propertyChanging = System.Threading.Interlocked.CompareExchange(ref propertyChangingHandler, value2, propertyChanging2);
				}
				while (propertyChanging != propertyChanging2);
			}
			remove
			{
				PropertyChangingEventHandler propertyChanging = propertyChangingHandler;
				PropertyChangingEventHandler propertyChanging2;
				do
				{
					propertyChanging2 = propertyChanging;
					PropertyChangingEventHandler value2 = (PropertyChangingEventHandler)Delegate.Remove(propertyChanging2, value);
					propertyChanging = System.Threading.Interlocked.CompareExchange(ref propertyChangingHandler, value2, propertyChanging2);
				}
				while (propertyChanging != propertyChanging2);
			}
		}

		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler propertyChanged = propertyChangedHandler;
				PropertyChangedEventHandler propertyChanged2;
				do
				{
					propertyChanged2 = propertyChanged;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChanged2, value);
					propertyChanged = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler, value2, propertyChanged2);
				}
				while (propertyChanged != propertyChanged2);
			}
			remove
			{
				PropertyChangedEventHandler propertyChanged = propertyChangedHandler;
				PropertyChangedEventHandler propertyChanged2;
				do
				{
					propertyChanged2 = propertyChanged;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChanged2, value);
					propertyChanged = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler, value2, propertyChanged2);
				}
				while (propertyChanged != propertyChanged2);
			}
		}

		protected virtual void SendPropertyChanging()
        {
			if ((propertyChangingHandler != null))
            {
				propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
        {
			if ((propertyChangedHandler != null))
            {
				propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				return StoreId.ToString();
			}
		}

		public ChangeDispatcher parentContext = null;
		public object userData = null;
		public bool entriesLoaded = false;
		public bool accessesLoaded = false;
		private ScriptibleEntity[] parentsCache = null;
		private ScriptibleEntity[] childrenCache = null;
		private WeakReference weakCopyRef = null;

		public SecurityStorage2()
        {
			_AccountSystem = default(EntityRef<AccountSystem>);
			_ApplicationContext = default(EntityRef<ApplContext>);
			_Entries = new EntitySet<SecurityDomain>(new Action<SecurityDomain>(attach_Entries), new Action<SecurityDomain>(detach_Entries));
			_Accesses = new EntitySet<SecurityStorageLog2>(new Action<SecurityStorageLog2>(attach_Accesses), new Action<SecurityStorageLog2>(detach_Accesses));
			OnCreated();
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[StoreID]", Storage="_StoreId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string StoreId
		{
			get
			{
				return _StoreId;
			}
			set
			{
				if ((_StoreId != value))
                {
					SendPropertyChanging();
					_StoreId = value;
					SendPropertyChanged("StoreId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AccntSysID]", Storage="_AccountSystemId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AccountSystemId
		{
			get
			{
				return _AccountSystemId.Value;
			}
			set
			{
				if ((_AccountSystemId.Value != value))
                {
					if ((_AccountSystem.HasLoadedOrAssignedValue))
                    {
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					SendPropertyChanging();
					_AccountSystemId.Value = value;
					SendPropertyChanged("AccountSystemId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ApplCntxtID]", Storage="_ApplicationContextId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string ApplicationContextId
		{
			get
			{
				return _ApplicationContextId.Value;
			}
			set
			{
				if ((_ApplicationContextId.Value != value))
                {
					if ((_ApplicationContext.HasLoadedOrAssignedValue))
                    {
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					SendPropertyChanging();
					_ApplicationContextId.Value = value;
					SendPropertyChanged("ApplicationContextId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AllocationFailed]", Storage="_AllocationFailed", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool AllocationFailed
		{
			get
			{
				return _AllocationFailed;
			}
			set
			{
				if ((_AllocationFailed != value))
                {
					SendPropertyChanging();
					_AllocationFailed = value;
					SendPropertyChanged("AllocationFailed");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[IsStoreActive]", Storage="_IsStoreActive", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsStoreActive
		{
			get
			{
				return _IsStoreActive;
			}
			set
			{
				if ((_IsStoreActive != value))
                {
					SendPropertyChanging();
					_IsStoreActive = value;
					SendPropertyChanged("IsStoreActive");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[IsUpdatePending]", Storage="_IsUpdatePending", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsUpdatePending
		{
			get
			{
				return _IsUpdatePending;
			}
			set
			{
				if ((_IsUpdatePending != value))
                {
					SendPropertyChanging();
					_IsUpdatePending = value;
					SendPropertyChanged("IsUpdatePending");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[StoreEntry]", Storage="_StoreEntry", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreEntry
		{
			get
			{
				return _StoreEntry;
			}
			set
			{
				if ((_StoreEntry != value))
                {
					SendPropertyChanging();
					_StoreEntry = value;
					SendPropertyChanged("StoreEntry");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[StoreEntryDisplay]", Storage="_StoreEntryDisplay", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreEntryDisplay
		{
			get
			{
				return _StoreEntryDisplay;
			}
			set
			{
				if ((_StoreEntryDisplay != value))
                {
					SendPropertyChanging();
					_StoreEntryDisplay = value;
					SendPropertyChanged("StoreEntryDisplay");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[StoreEntryKind]", Storage="_StoreEntryKind", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreEntryKind
		{
			get
			{
				return _StoreEntryKind;
			}
			set
            {
                if ((_StoreEntryKind != value))
                {
                    SendPropertyChanging();
                    _StoreEntryKind = value;
                    SendPropertyChanged("StoreEntryKind");
                }
            }
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[StoreEntryKindDispl]", Storage="_StoreEntryKindDisplay", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreEntryKindDisplay
		{
			get
			{
				return _StoreEntryKindDisplay;
			}
			set
            {
                if ((_StoreEntryKindDisplay != value))
                {
                    SendPropertyChanging();
                    _StoreEntryKindDisplay = value;
                    SendPropertyChanged("StoreEntryKindDisplay");
                }
            }
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[StoreName]", Storage="_StoreName", DbType="NVarChar(70) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreName
		{
			get
			{
				return _StoreName;
			}
			set
            {
                if ((_StoreName != value))
                {
                    SendPropertyChanging();
                    _StoreName = value;
                    SendPropertyChanged("StoreName");
                }
            }
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[IsDefaultStore]", Storage="_IsDefaultStore", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsDefaultStore
		{
			get
			{
				return _IsDefaultStore;
			}
			set
			{
				if ((_IsDefaultStore != value))
                {
					SendPropertyChanging();
					_IsDefaultStore = value;
					SendPropertyChanged("IsDefaultStore");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[IsStoreAvailable]", Storage="_IsStoreAvailable", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsStoreAvailable
		{
			get
			{
				return _IsStoreAvailable;
			}
			set
			{
				if ((_IsStoreAvailable != value))
                {
					SendPropertyChanging();
					_IsStoreAvailable = value;
					SendPropertyChanged("IsStoreAvailable");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[StorePath]", Storage="_StorePath", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StorePath
		{
			get
			{
				return _StorePath;
			}
			set
			{
				if ((_StorePath != value))
                {
					SendPropertyChanging();
					_StorePath = value;
					SendPropertyChanged("StorePath");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[StoreRoot]", Storage="_StoreRoot", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreRoot
		{
			get
			{
				return _StoreRoot;
			}
			set
            {
                if ((_StoreRoot != value))
                {
                    SendPropertyChanging();
                    _StoreRoot = value;
                    SendPropertyChanged("StoreRoot");
                }
            }
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[TempFilePath]", Storage="_TempFilePath", DbType="NVarChar(120) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string TempFilePath
		{
			get
			{
				return _TempFilePath;
			}
			set
			{
				if ((_TempFilePath != value))
                {
					SendPropertyChanging();
					_TempFilePath = value;
					SendPropertyChanged("TempFilePath");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1127503853", Storage="_AccountSystem", ThisKey="AccountSystemId", OtherKey="Key", IsForeignKey=true)]
		public AccountSystem AccountSystem
		{
			get
			{
				return _AccountSystem.Entity;
			}
			set
			{
				AccountSystem iObj = _AccountSystem.Entity;
				if (((iObj != value) 
							|| (_AccountSystem.HasLoadedOrAssignedValue == false)))
                {
					SendPropertyChanging();
					if ((iObj != null))
                    {
						_AccountSystem.Entity = null;
						iObj.Audits.Remove(this);
					}
					_AccountSystem.Entity = value;
					if ((value != null))
                    {
						value.Audits.Add(this);
						_AccountSystemId.Value = value.Key;
					}
					else
                    {
						_AccountSystemId.Value = default(string);
					}
					SendPropertyChanged("AccountSystem");
				}
			}
		}

		public override NamedEntity Owner
		{
			get
			{
				return AccountSystem;
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_631713115", Storage="_ApplicationContext", ThisKey="ApplicationContextId", OtherKey="Code", IsForeignKey=true)]
		public ApplContext ApplicationContext
		{
			get
			{
				return _ApplicationContext.Entity;
			}
			set
			{
				ApplContext iObj = _ApplicationContext.Entity;
				if (((iObj != value) 
							|| (_ApplicationContext.HasLoadedOrAssignedValue == false)))
                {
					SendPropertyChanging();
					if ((iObj != null))
                    {
						_ApplicationContext.Entity = null;
						iObj.SecondaryEntries.Remove(this);
					}
					_ApplicationContext.Entity = value;
					if ((value != null))
                    {
						value.SecondaryEntries.Add(this);
						_ApplicationContextId.Value = value.Code;
					}
					else
                    {
						_ApplicationContextId.Value = default(string);
					}
					SendPropertyChanged("ApplicationContext");
				}
			}
		}

		public override NamedEntity2 Log
		{
			get
			{
				return ApplicationContext;
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_714443697", Storage="_Entries", OtherKey="DomainName", ThisKey="StoreId")]
		public EntitySet<SecurityDomain> Entries
		{
			get
			{
				if ((entriesLoaded == false))
                {
					entriesLoaded = true;
					OnEntriesLoading(this, _Entries, "_752929321");
				}
				return _Entries;
			}
			set
			{
				_Entries.Assign(value);
			}
		}

		void attach_Entries(SecurityDomain entity)
		{
			SendPropertyChanging();
			entity.ParentRecord = this;
		}

		void detach_Entries(SecurityDomain entity)
		{
			SendPropertyChanging();
			entity.ParentRecord = null;
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__609906703", Storage="_Accesses", OtherKey="EntryPath", ThisKey="StoreId")]
		public EntitySet<SecurityStorageLog2> Accesses
		{
			get
			{
				if ((accessesLoaded == false))
                {
					accessesLoaded = true;
					OnAccessesLoading(this, _Accesses, "_957696573");
				}
				return _Accesses;
			}
			set
			{
                _Accesses.Assign(value);
			}
		}

		void attach_Accesses(SecurityStorageLog2 entity)
		{
			SendPropertyChanging();
			entity.StorageEntity = this;
		}

		void detach_Accesses(SecurityStorageLog2 entity)
		{
			SendPropertyChanging();
			entity.StorageEntity = null;
		}

		public override ScriptibleEntity[] Parents
        {
			get
			{
				if ((parentsCache == null))
                {
					List<ScriptibleEntity> temp = new List<ScriptibleEntity>();
					if ((AccountSystem != null))
                    {
						temp.Add(AccountSystem);
					}
					if ((ApplicationContext != null))
                    {
						temp.Add(ApplicationContext);
					}
					parentsCache = temp.ToArray();
				}
				return parentsCache;
			}
			set
            {
                if ((value == null))
                {
                    parentsCache = null;
                }
            }
		}

		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((childrenCache == null))
                {
					List<ScriptibleEntity> temp = new List<ScriptibleEntity>();
					foreach (SecurityDomain i1 in Entries)
                    {
						temp.Add(i1);
					}
					foreach (SecurityStorageLog2 i1 in Accesses)
                    {
						temp.Add(i1);
					}
					childrenCache = temp.ToArray();
				}
				return childrenCache;
			}
			set
			{
                if ((value == null))
                {
                    childrenCache = null;
                }
            }
		}

		public override void DetachFromParents()
        {
			AccountSystem = null;
			ApplicationContext = null;
		}

		public SecurityStorage WeakCopy
        {
			get
			{
				return ((weakCopyRef == null) ? null : (weakCopyRef.Target as SecurityStorage));
			}
			set
			{
				weakCopyRef = new WeakReference(value);
			}
		}

		public SecurityStorage CreateCopy(bool preserveLinks)
		{
			SecurityStorage multiVersion = new SecurityStorage();
			CopyTo(multiVersion, preserveLinks);
			return multiVersion;
		}

		public void CopyTo(SecurityStorage target, bool preserveLinks)
		{
			CopyBaseStateTo(target);
			target.StoreId = StoreId;
			target.AccountSystemId = AccountSystemId;
			target.ApplicationContextId = ApplicationContextId;
			target.AllocationFailed = AllocationFailed;
			target.IsStoreActive = IsStoreActive;
			target.IsUpdatePending = IsUpdatePending;
			target.StoreEntry = StoreEntry;
			target.StoreEntryDisplay = StoreEntryDisplay;
			target.StoreEntryKind = StoreEntryKind;
			target.StoreEntryKindDisplay = StoreEntryKindDisplay;
			target.StoreName = StoreName;
			target.IsDefaultStore = IsDefaultStore;
			target.IsStoreAvailable = IsStoreAvailable;
			target.StorePath = StorePath;
			target.StoreRoot = StoreRoot;
			target.TempFilePath = TempFilePath;
			SecurityDomain[] entries = Entries.ToArray();
			foreach (SecurityDomain domain in entries)
            {
				SecurityDomain2 domainCopy;
				if ((domain.IsVisited == false))
                {
					domainCopy = domain.CreateCopy(preserveLinks);
					domain.CopyCache = domainCopy;
					domain.IsVisited = true;
				}
				else
                {
					domainCopy = domain.CopyCache;
				}
				target.DomainRecords.Add(domainCopy);
				domain.visitCount++;
				if (((preserveLinks == false) 
							&& (domain.visitCount == domain.Parents.Length)))
                {
					domain.DetachFromParents();
				}
			}
			SecurityStorageLog2[] accesses = Accesses.ToArray();
			foreach (SecurityStorageLog2 log in accesses)
            {
				SecurityStorageLog logCopy;
				if ((log.IsVisited == false))
                {
					logCopy = log.CreateCopy(preserveLinks);
					log.CachedCopy = logCopy;
					log.IsVisited = true;
				}
				else
                {
					logCopy = log.CachedCopy;
				}
				target.LogRecords.Add(logCopy);
				log.visitCount++;
				if (((preserveLinks == false) 
							&& (log.visitCount == log.Parents.Length)))
                {
					log.DetachFromParents();
				}
			}
		}
	}
}
