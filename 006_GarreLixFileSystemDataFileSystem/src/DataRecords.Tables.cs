// The UI layer's (005) records of the data namespace that 006 holds under no other name, written from their
// callers. A record that the filters query names its table's columns under the property names the filters
// give them (FieldDescriptor2 and the like), so its [Column] members are those names.
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;

	/// <summary>
	/// A file-system type row (table FileSys.FileSysType) as the UI layer reads it; ApiTokenEntry and
	/// FileSysTypeRecord are its two forms.
	/// </summary>
	public abstract partial class TokenRecord : TableRecord
	{
		private string _41793214Value;
		[Column(Name="[FileSysID]", Storage="_41793214Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _41793214
		{
			get { return this._41793214Value; }
			set { this.SetValue(ref this._41793214Value, value, "_41793214"); }
		}

		private string __2031318514Value;
		[Column(Name="[FileSysType]", Storage="__2031318514Value", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __2031318514
		{
			get { return this.__2031318514Value; }
			set { this.SetValue(ref this.__2031318514Value, value, "__2031318514"); }
		}

		public override string EntityKey
		{
			get { return this._41793214; }
		}
	}

	/// <summary>
	/// A file-system type with the backup domains and folder entries of its type.
	/// </summary>
	[Table(Name="FileSys.[FileSysType]")]
	public partial class ApiTokenEntry : TokenRecord
	{
		private EntitySet<DomainRecordAlt> domains;
		public EntitySet<DomainRecordAlt> Domains
		{
			get
			{
				if (this.domains == null)
				{
					this.domains = new EntitySet<DomainRecordAlt>();
				}
				return this.domains;
			}
			set { this.SetValue(ref this.domains, value, "Domains"); }
		}

		private EntitySet<FolderEntry2> entries;
		public EntitySet<FolderEntry2> Entries
		{
			get
			{
				if (this.entries == null)
				{
					this.entries = new EntitySet<FolderEntry2>();
				}
				return this.entries;
			}
			set { this.SetValue(ref this.entries, value, "Entries"); }
		}

		private bool domainsLoaded;
		public bool DomainsLoaded
		{
			get { return this.domainsLoaded; }
			set { this.SetValue(ref this.domainsLoaded, value, "DomainsLoaded"); }
		}

		private bool entriesLoaded;
		public bool EntriesLoaded
		{
			get { return this.entriesLoaded; }
			set { this.SetValue(ref this.entriesLoaded, value, "EntriesLoaded"); }
		}
	}

	/// <summary>
	/// The other form of a file-system type row; its sets are marked stale rather than unloaded.
	/// </summary>
	[Table(Name="FileSys.[FileSysType]")]
	public partial class FileSysTypeRecord : TokenRecord
	{
		private EntitySet<DomainRecord> domains;
		public EntitySet<DomainRecord> Domains
		{
			get
			{
				if (this.domains == null)
				{
					this.domains = new EntitySet<DomainRecord>();
				}
				return this.domains;
			}
			set { this.SetValue(ref this.domains, value, "Domains"); }
		}

		private EntitySet<FolderEntry> entries;
		public EntitySet<FolderEntry> Entries
		{
			get
			{
				if (this.entries == null)
				{
					this.entries = new EntitySet<FolderEntry>();
				}
				return this.entries;
			}
			set { this.SetValue(ref this.entries, value, "Entries"); }
		}

		private bool domainsStale;
		public bool DomainsStale
		{
			get { return this.domainsStale; }
			set { this.SetValue(ref this.domainsStale, value, "DomainsStale"); }
		}

		private bool entriesStale;
		public bool EntriesStale
		{
			get { return this.entriesStale; }
			set { this.SetValue(ref this.entriesStale, value, "EntriesStale"); }
		}
	}

	/// <summary>
	/// An account-system row (table Access.AccountSystem) as a link node shows it; ShareItem and LinkItem
	/// are its two forms. LinkKey is the key the data context indexes it by.
	/// </summary>
	public abstract partial class LinkRecord : TableRecord
	{
		private string _1892118731Value;
		[Column(Name="[AccountSysID]", Storage="_1892118731Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _1892118731
		{
			get { return this._1892118731Value; }
			set { this.SetValue(ref this._1892118731Value, value, "_1892118731"); }
		}

		private string __413039810Value;
		[Column(Name="[SystemName]", Storage="__413039810Value", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __413039810
		{
			get { return this.__413039810Value; }
			set { this.SetValue(ref this.__413039810Value, value, "__413039810"); }
		}

		public override string EntityKey
		{
			get { return this._1892118731; }
		}

		private string title;
		public string Title
		{
			get { return this.title; }
			set { this.SetValue(ref this.title, value, "Title"); }
		}

		private string linkKey;
		public string LinkKey
		{
			get { return this.linkKey; }
			set { this.SetValue(ref this.linkKey, value, "LinkKey"); }
		}
	}

	/// <summary>
	/// An account system (Access.AccountSystem) in the form the legacy views read; the data providers file it as
	/// the share item of an application (ShareItemState) with its node and application.
	/// </summary>
	[Table(Name="Access.[AccountSystem]")]
	public partial class ShareItem : LinkRecord, ShareItemState
	{
		private string nodeID;
		public string NodeID
		{
			get { return this.nodeID; }
			set { this.SetValue(ref this.nodeID, value, "NodeID"); }
		}

		private string appID;
		public string AppID
		{
			get { return this.appID; }
			set { this.SetValue(ref this.appID, value, "AppID"); }
		}

		private int weight;
		public int Weight
		{
			get { return this.weight; }
			set { this.SetValue(ref this.weight, value, "Weight"); }
		}

		private FileFields folderNode;
		public FileFields FolderNode
		{
			get { return this.folderNode; }
			set { this.SetValue(ref this.folderNode, value, "FolderNode"); }
		}

		private ApplicationInfo app;
		public ApplicationInfo App
		{
			get { return this.app; }
			set { this.SetValue(ref this.app, value, "App"); }
		}

		private EntitySet<AccessIdentityRecordSecondary> accessIdentities;
		public EntitySet<AccessIdentityRecordSecondary> AccessIdentities
		{
			get
			{
				if (this.accessIdentities == null)
				{
					this.accessIdentities = new EntitySet<AccessIdentityRecordSecondary>();
				}
				return this.accessIdentities;
			}
			set { this.SetValue(ref this.accessIdentities, value, "AccessIdentities"); }
		}

		private bool accessIdentitiesLoaded;
		public bool AccessIdentitiesLoaded
		{
			get { return this.accessIdentitiesLoaded; }
			set { this.SetValue(ref this.accessIdentitiesLoaded, value, "AccessIdentitiesLoaded"); }
		}

		private EntitySet<LegacyAccessRoleRecord> accessRoles;
		public EntitySet<LegacyAccessRoleRecord> AccessRoles
		{
			get
			{
				if (this.accessRoles == null)
				{
					this.accessRoles = new EntitySet<LegacyAccessRoleRecord>();
				}
				return this.accessRoles;
			}
			set { this.SetValue(ref this.accessRoles, value, "AccessRoles"); }
		}

		private bool accessRolesLoaded;
		public bool AccessRolesLoaded
		{
			get { return this.accessRolesLoaded; }
			set { this.SetValue(ref this.accessRolesLoaded, value, "AccessRolesLoaded"); }
		}

		private EntitySet<GroupInfo> globalIdentities;
		public EntitySet<GroupInfo> GlobalIdentities
		{
			get
			{
				if (this.globalIdentities == null)
				{
					this.globalIdentities = new EntitySet<GroupInfo>();
				}
				return this.globalIdentities;
			}
			set { this.SetValue(ref this.globalIdentities, value, "GlobalIdentities"); }
		}

		private bool globalIdentitiesLoaded;
		public bool GlobalIdentitiesLoaded
		{
			get { return this.globalIdentitiesLoaded; }
			set { this.SetValue(ref this.globalIdentitiesLoaded, value, "GlobalIdentitiesLoaded"); }
		}

		private EntitySet<RecordEntry> securityStorages;
		public EntitySet<RecordEntry> SecurityStorages
		{
			get
			{
				if (this.securityStorages == null)
				{
					this.securityStorages = new EntitySet<RecordEntry>();
				}
				return this.securityStorages;
			}
			set { this.SetValue(ref this.securityStorages, value, "SecurityStorages"); }
		}

		private bool securityStoragesLoaded;
		public bool SecurityStoragesLoaded
		{
			get { return this.securityStoragesLoaded; }
			set { this.SetValue(ref this.securityStoragesLoaded, value, "SecurityStoragesLoaded"); }
		}
	}

	/// <summary>
	/// An account system (Access.AccountSystem) in the form the current views read.
	/// </summary>
	[Table(Name="Access.[AccountSystem]")]
	public partial class LinkItem : LinkRecord
	{
		private EntitySet<AccessIdentityRecordPrimary> accessIdentities;
		public EntitySet<AccessIdentityRecordPrimary> AccessIdentities
		{
			get
			{
				if (this.accessIdentities == null)
				{
					this.accessIdentities = new EntitySet<AccessIdentityRecordPrimary>();
				}
				return this.accessIdentities;
			}
			set { this.SetValue(ref this.accessIdentities, value, "AccessIdentities"); }
		}

		private bool reloadAccessIdentities;
		public bool ReloadAccessIdentities
		{
			get { return this.reloadAccessIdentities; }
			set { this.SetValue(ref this.reloadAccessIdentities, value, "ReloadAccessIdentities"); }
		}

		private EntitySet<AccessRoleRecord> accessRoles;
		public EntitySet<AccessRoleRecord> AccessRoles
		{
			get
			{
				if (this.accessRoles == null)
				{
					this.accessRoles = new EntitySet<AccessRoleRecord>();
				}
				return this.accessRoles;
			}
			set { this.SetValue(ref this.accessRoles, value, "AccessRoles"); }
		}

		private bool reloadAccessRoles;
		public bool ReloadAccessRoles
		{
			get { return this.reloadAccessRoles; }
			set { this.SetValue(ref this.reloadAccessRoles, value, "ReloadAccessRoles"); }
		}

		private EntitySet<ColumnInfo> globalIdentities;
		public EntitySet<ColumnInfo> GlobalIdentities
		{
			get
			{
				if (this.globalIdentities == null)
				{
					this.globalIdentities = new EntitySet<ColumnInfo>();
				}
				return this.globalIdentities;
			}
			set { this.SetValue(ref this.globalIdentities, value, "GlobalIdentities"); }
		}

		private bool reloadGlobalIdentities;
		public bool ReloadGlobalIdentities
		{
			get { return this.reloadGlobalIdentities; }
			set { this.SetValue(ref this.reloadGlobalIdentities, value, "ReloadGlobalIdentities"); }
		}

		private EntitySet<RecordEntry> securityStorages;
		public EntitySet<RecordEntry> SecurityStorages
		{
			get
			{
				if (this.securityStorages == null)
				{
					this.securityStorages = new EntitySet<RecordEntry>();
				}
				return this.securityStorages;
			}
			set { this.SetValue(ref this.securityStorages, value, "SecurityStorages"); }
		}

		private bool reloadSecurityStorages;
		public bool ReloadSecurityStorages
		{
			get { return this.reloadSecurityStorages; }
			set { this.SetValue(ref this.reloadSecurityStorages, value, "ReloadSecurityStorages"); }
		}
	}

	/// <summary>
	/// An access role (Access.AccessRole) with the account system it belongs to and its folder entry grants.
	/// </summary>
	[Table(Name="Access.[AccessRole]")]
	public partial class AccessRoleRecord : TableRecord, StorageContext
	{
		private string _1755032781Value;
		[Column(Name="[RoleID]", Storage="_1755032781Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _1755032781
		{
			get { return this._1755032781Value; }
			set { this.SetValue(ref this._1755032781Value, value, "_1755032781"); }
		}

		private string _2061209350Value;
		[Column(Name="[RoleName]", Storage="_2061209350Value", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string _2061209350
		{
			get { return this._2061209350Value; }
			set { this.SetValue(ref this._2061209350Value, value, "_2061209350"); }
		}

		public override string EntityKey
		{
			get { return this._1755032781; }
		}

		public string RoleId
		{
			get { return this._1755032781; }
			set { this._1755032781 = value; }
		}

		public string RoleName
		{
			get { return this._2061209350; }
			set { this._2061209350 = value; }
		}

		public string RoleDescription
		{
			get { return this.Description; }
			set { this.Description = value; }
		}

		private EntitySet<AssocRecord> entries;
		public EntitySet<AssocRecord> Entries
		{
			get
			{
				if (this.entries == null)
				{
					this.entries = new EntitySet<AssocRecord>();
				}
				return this.entries;
			}
			set { this.SetValue(ref this.entries, value, "Entries"); }
		}

		private LinkItem roleSet;
		public LinkItem RoleSet
		{
			get { return this.roleSet; }
			set { this.SetValue(ref this.roleSet, value, "RoleSet"); }
		}

		private bool entriesStale;
		public bool EntriesStale
		{
			get { return this.entriesStale; }
			set { this.SetValue(ref this.entriesStale, value, "EntriesStale"); }
		}
	}

	/// <summary>
	/// The legacy form of an access role row (Access.AccessRole).
	/// </summary>
	[Table(Name="Access.[AccessRole]")]
	public partial class LegacyAccessRoleRecord : TableRecord, StorageContext
	{
		private string _1755032781Value;
		[Column(Name="[RoleID]", Storage="_1755032781Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _1755032781
		{
			get { return this._1755032781Value; }
			set { this.SetValue(ref this._1755032781Value, value, "_1755032781"); }
		}

		private string _2061209350Value;
		[Column(Name="[RoleName]", Storage="_2061209350Value", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string _2061209350
		{
			get { return this._2061209350Value; }
			set { this.SetValue(ref this._2061209350Value, value, "_2061209350"); }
		}

		public override string EntityKey
		{
			get { return this._1755032781; }
		}

		public string RoleId
		{
			get { return this._1755032781; }
			set { this._1755032781 = value; }
		}

		public string RoleName
		{
			get { return this._2061209350; }
			set { this._2061209350 = value; }
		}

		public string RoleDescription
		{
			get { return this.Description; }
			set { this.Description = value; }
		}

		private EntitySet<FileRecord4> entries;
		public EntitySet<FileRecord4> Entries
		{
			get
			{
				if (this.entries == null)
				{
					this.entries = new EntitySet<FileRecord4>();
				}
				return this.entries;
			}
			set { this.SetValue(ref this.entries, value, "Entries"); }
		}

		private ShareItem roleSet;
		public ShareItem RoleSet
		{
			get { return this.roleSet; }
			set { this.SetValue(ref this.roleSet, value, "RoleSet"); }
		}

		private bool entriesLoaded;
		public bool EntriesLoaded
		{
			get { return this.entriesLoaded; }
			set { this.SetValue(ref this.entriesLoaded, value, "EntriesLoaded"); }
		}
	}

	/// <summary>
	/// A remote site (Access.RemoteSite): an EntityBase, as the site pager takes its items, keyed by its SiteID.
	/// </summary>
	[Table(Name="Access.[RemoteSite]")]
	public partial class RemoteSiteRecord : EntityBase
	{
		private string __146044633Value;
		[Column(Name="[SiteID]", Storage="__146044633Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string __146044633
		{
			get { return this.__146044633Value; }
			set { this.SetValue(ref this.__146044633Value, value, "__146044633"); }
		}

		private string _1892205282Value;
		[Column(Name="[SiteName]", Storage="_1892205282Value", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public override string _1892205282
		{
			get { return this._1892205282Value; }
			set { this.SetValue(ref this._1892205282Value, value, "_1892205282"); }
		}

		private string _738640145Value;
		[Column(Name="[DomainNameOrIP]", Storage="_738640145Value", DbType="NVarChar(120) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public override string _738640145
		{
			get { return this._738640145Value; }
			set { this.SetValue(ref this._738640145Value, value, "_738640145"); }
		}

		private string __732929687Value;
		[Column(Name="[ProtocolType]", Storage="__732929687Value", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public override string __732929687
		{
			get { return this.__732929687Value; }
			set { this.SetValue(ref this.__732929687Value, value, "__732929687"); }
		}

		private Nullable<int> _527734837Value;
		[Column(Name="[PortNumber]", Storage="_527734837Value", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override Nullable<int> _527734837
		{
			get { return this._527734837Value; }
			set { this.SetValue(ref this._527734837Value, value, "_527734837"); }
		}

		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add { ((TableRecord)this).PropertyChanging += value; }
			remove { ((TableRecord)this).PropertyChanging -= value; }
		}

		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add { ((TableRecord)this).PropertyChanged += value; }
			remove { ((TableRecord)this).PropertyChanged -= value; }
		}

		public override string FileId
		{
			get { return this.__146044633; }
			set { this.__146044633 = value; }
		}

		public override FileEntityBase2 Group
		{
			get { return null; }
		}

		public override string EntityKey
		{
			get { return this.__146044633; }
		}
	}

	/// <summary>
	/// The legacy form of a remote site row (Access.RemoteSite): an EntityBase keyed by its SiteID, as above.
	/// </summary>
	[Table(Name="Access.[RemoteSite]")]
	public partial class LegacyRemoteSiteRecord : EntityBase
	{
		private string __146044633Value;
		[Column(Name="[SiteID]", Storage="__146044633Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string __146044633
		{
			get { return this.__146044633Value; }
			set { this.SetValue(ref this.__146044633Value, value, "__146044633"); }
		}

		private string _1892205282Value;
		[Column(Name="[SiteName]", Storage="_1892205282Value", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public override string _1892205282
		{
			get { return this._1892205282Value; }
			set { this.SetValue(ref this._1892205282Value, value, "_1892205282"); }
		}

		private string _738640145Value;
		[Column(Name="[DomainNameOrIP]", Storage="_738640145Value", DbType="NVarChar(120) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public override string _738640145
		{
			get { return this._738640145Value; }
			set { this.SetValue(ref this._738640145Value, value, "_738640145"); }
		}

		private string __732929687Value;
		[Column(Name="[ProtocolType]", Storage="__732929687Value", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public override string __732929687
		{
			get { return this.__732929687Value; }
			set { this.SetValue(ref this.__732929687Value, value, "__732929687"); }
		}

		private Nullable<int> _527734837Value;
		[Column(Name="[PortNumber]", Storage="_527734837Value", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override Nullable<int> _527734837
		{
			get { return this._527734837Value; }
			set { this.SetValue(ref this._527734837Value, value, "_527734837"); }
		}

		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add { ((TableRecord)this).PropertyChanging += value; }
			remove { ((TableRecord)this).PropertyChanging -= value; }
		}

		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add { ((TableRecord)this).PropertyChanged += value; }
			remove { ((TableRecord)this).PropertyChanged -= value; }
		}

		public override string FileId
		{
			get { return this.__146044633; }
			set { this.__146044633 = value; }
		}

		public override FileEntityBase2 Group
		{
			get { return null; }
		}

		public override string EntityKey
		{
			get { return this.__146044633; }
		}
	}

	/// <summary>
	/// A security storage (Access.SecurityStorage) as the data providers (009) load it from the
	/// configuration: its root entry and kind with their titles, paths and state flags.
	/// </summary>
	[Table(Name="Access.[SecurityStorage]")]
	public partial class DataItem : TableRecord, DocumentNode
	{
		string DocumentNode._id { get { return this.StoreId; } set { this.StoreId = value; } }

		private string _1422317499Value;
		[Column(Name="[StoreID]", Storage="_1422317499Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _1422317499
		{
			get { return this._1422317499Value; }
			set { this.SetValue(ref this._1422317499Value, value, "_1422317499"); }
		}

		private string __1178241997Value;
		[Column(Name="[StoreName]", Storage="__1178241997Value", DbType="NVarChar(70) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1178241997
		{
			get { return this.__1178241997Value; }
			set { this.SetValue(ref this.__1178241997Value, value, "__1178241997"); }
		}

		private string __1297394259Value;
		[Column(Name="[StoreEntry]", Storage="__1297394259Value", DbType="NVarChar(100) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1297394259
		{
			get { return this.__1297394259Value; }
			set { this.SetValue(ref this.__1297394259Value, value, "__1297394259"); }
		}

		private string _1202491489Value;
		[Column(Name="[StorePath]", Storage="_1202491489Value", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _1202491489
		{
			get { return this._1202491489Value; }
			set { this.SetValue(ref this._1202491489Value, value, "_1202491489"); }
		}

		private string _2055482249Value;
		[Column(Name="[StoreRoot]", Storage="_2055482249Value", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _2055482249
		{
			get { return this._2055482249Value; }
			set { this.SetValue(ref this._2055482249Value, value, "_2055482249"); }
		}

		private string __1867468190Value;
		[Column(Name="[TempFilePath]", Storage="__1867468190Value", DbType="NVarChar(120) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1867468190
		{
			get { return this.__1867468190Value; }
			set { this.SetValue(ref this.__1867468190Value, value, "__1867468190"); }
		}

		private bool _2084052876Value;
		[Column(Name="[AllocationFailed]", Storage="_2084052876Value", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool _2084052876
		{
			get { return this._2084052876Value; }
			set { this.SetValue(ref this._2084052876Value, value, "_2084052876"); }
		}

		private bool _975546977Value;
		[Column(Name="[IsStoreActive]", Storage="_975546977Value", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool _975546977
		{
			get { return this._975546977Value; }
			set { this.SetValue(ref this._975546977Value, value, "_975546977"); }
		}

		private bool __1712461958Value;
		[Column(Name="[IsUpdatePending]", Storage="__1712461958Value", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool __1712461958
		{
			get { return this.__1712461958Value; }
			set { this.SetValue(ref this.__1712461958Value, value, "__1712461958"); }
		}

		private Nullable<bool> _1005881434Value;
		[Column(Name="[IsDefaultStore]", Storage="_1005881434Value", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<bool> _1005881434
		{
			get { return this._1005881434Value; }
			set { this.SetValue(ref this._1005881434Value, value, "_1005881434"); }
		}

		public override string EntityKey
		{
			get { return this._1422317499; }
		}

		// The id the providers read from the store's store_ref is its StoreID column, the store's key.
		public string StoreId
		{
			get { return this._1422317499; }
			set { this._1422317499 = value; }
		}

		public string StorePath
		{
			get { return this._1202491489; }
			set { this._1202491489 = value; }
		}

		private string rootEntry;
		public string RootEntry
		{
			get { return this.rootEntry; }
			set { this.SetValue(ref this.rootEntry, value, "RootEntry"); }
		}

		private string rootEntryTitle;
		public string RootEntryTitle
		{
			get { return this.rootEntryTitle; }
			set { this.SetValue(ref this.rootEntryTitle, value, "RootEntryTitle"); }
		}

		private string rootKindName;
		public string RootKindName
		{
			get { return this.rootKindName; }
			set { this.SetValue(ref this.rootKindName, value, "RootKindName"); }
		}

		private string rootKindTitle;
		public string RootKindTitle
		{
			get { return this.rootKindTitle; }
			set { this.SetValue(ref this.rootKindTitle, value, "RootKindTitle"); }
		}

		private string rootSelect;
		public string RootSelect
		{
			get { return this.rootSelect; }
			set { this.SetValue(ref this.rootSelect, value, "RootSelect"); }
		}

		private string tempFile;
		public string TempFile
		{
			get { return this.tempFile; }
			set { this.SetValue(ref this.tempFile, value, "TempFile"); }
		}

		// The store documents are cached under the store's id.
		public string DocumentKey
		{
			get { return this.StoreId; }
			set { this.StoreId = value; }
		}

		private object data;
		public object Data
		{
			get { return this.data; }
			set { this.SetValue(ref this.data, value, "Data"); }
		}

		private bool allocFailed;
		public bool AllocFailed
		{
			get { return this.allocFailed; }
			set { this.SetValue(ref this.allocFailed, value, "AllocFailed"); }
		}

		private bool isDefault;
		public bool IsDefault
		{
			get { return this.isDefault; }
			set { this.SetValue(ref this.isDefault, value, "IsDefault"); }
		}

		private bool isFound;
		public bool IsFound
		{
			get { return this.isFound; }
			set { this.SetValue(ref this.isFound, value, "IsFound"); }
		}

		private bool isInitialized;
		public bool IsInitialized
		{
			get { return this.isInitialized; }
			set { this.SetValue(ref this.isInitialized, value, "IsInitialized"); }
		}

		private bool isLoading;
		public bool IsLoading
		{
			get { return this.isLoading; }
			set { this.SetValue(ref this.isLoading, value, "IsLoading"); }
		}

		private bool updatePending;
		public bool UpdatePending
		{
			get { return this.updatePending; }
			set { this.SetValue(ref this.updatePending, value, "UpdatePending"); }
		}

		private Nullable<bool> usesFileStore;
		public Nullable<bool> UsesFileStore
		{
			get { return this.usesFileStore; }
			set { this.SetValue(ref this.usesFileStore, value, "UsesFileStore"); }
		}

		private Nullable<bool> isEnabled;
		public new Nullable<bool> IsEnabled
		{
			get { return this.isEnabled; }
			set { this.SetValue(ref this.isEnabled, value, "IsEnabled"); }
		}
	}

	/// <summary>
	/// A web link (FileRecord7) in the form DataSourceView (005) pages through and the web-url graph changes
	/// (FileItemChange's FileId and ReferenceId paths) point at.
	/// </summary>
	public partial class PolicyEntry : FileRecord7
	{
	}

	/// <summary>
	/// A security storage (Access.SecurityStorage) in the form the storage view models read: a FileEntry17
	/// (its values in RecordEntry.StorageValues.cs) under the property names the resource descriptors give its columns,
	/// with its domains, log entries, root and the change flags of its sets.
	/// </summary>
	[Table(Name="Access.[SecurityStorage]")]
	public partial class RecordEntry : TableRecord
	{
		[Column(Name="[StoreID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _1422317499
		{
			get { return this.StoreId; }
			set { this.StoreId = value; }
		}

		[Column(Name="[StoreName]", DbType="NVarChar(70) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1178241997
		{
			get { return this.StoreName; }
			set { this.StoreName = value; }
		}

		[Column(Name="[StoreEntry]", DbType="NVarChar(100) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1297394259
		{
			get { return this.StoreEntry; }
			set { this.StoreEntry = value; }
		}

		[Column(Name="[StoreEntryDisplay]", DbType="NVarChar(100) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1718638501
		{
			get { return this.StoreEntryDisplay; }
			set { this.StoreEntryDisplay = value; }
		}

		[Column(Name="[StoreEntryKindDispl]", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __99687594
		{
			get { return this.StoreEntryKindDisplay; }
			set { this.StoreEntryKindDisplay = value; }
		}

		[Column(Name="[StorePath]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _1202491489
		{
			get { return this.StorePath; }
			set { this.StorePath = value; }
		}

		[Column(Name="[StoreRoot]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _2055482249
		{
			get { return this.StoreRoot; }
			set { this.StoreRoot = value; }
		}

		[Column(Name="[TempFilePath]", DbType="NVarChar(120) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1867468190
		{
			get { return this.TempFilePath; }
			set { this.TempFilePath = value; }
		}

		[Column(Name="[AllocationFailed]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool _2084052876
		{
			get { return this.AllocationFailed; }
			set { this.AllocationFailed = value; }
		}

		[Column(Name="[IsStoreActive]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool _975546977
		{
			get { return this.IsStoreActive; }
			set { this.IsStoreActive = value; }
		}

		[Column(Name="[IsUpdatePending]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool __1712461958
		{
			get { return this.IsUpdatePending; }
			set { this.IsUpdatePending = value; }
		}

		[Column(Name="[IsDefaultStore]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<bool> _1005881434
		{
			get { return this.IsDefaultStore; }
			set { this.IsDefaultStore = value; }
		}

		[Column(Name="[IsStoreAvailable]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<bool> __737663749
		{
			get { return this.IsStoreAvailable; }
			set { this.IsStoreAvailable = value; }
		}

		public EntitySet<SecurityDomain2> DomainEntries
		{
			get { return this.DomainRecords; }
			set { this.DomainRecords = value; }
		}

		private EntitySet<FileRecord5> storageLogEntries;
		public EntitySet<FileRecord5> StorageLogEntries
		{
			get
			{
				if (this.storageLogEntries == null)
				{
					this.storageLogEntries = new EntitySet<FileRecord5>();
				}
				return this.storageLogEntries;
			}
			set
			{
				if (this.storageLogEntries != value)
				{
					this.OnPropertyChanging();
					this.storageLogEntries = value;
					this.OnPropertyChanged("StorageLogEntries");
				}
			}
		}

		private LinkItem association;
		public LinkItem Association
		{
			get { return this.association; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<LinkItem>.Default.Equals(this.association, value))
				{
					this.OnPropertyChanging();
					this.association = value;
					this.OnPropertyChanged("Association");
				}
			}
		}

		private FileRecord19 storageRoot;
		public FileRecord19 StorageRoot
		{
			get { return this.storageRoot; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<FileRecord19>.Default.Equals(this.storageRoot, value))
				{
					this.OnPropertyChanging();
					this.storageRoot = value;
					this.OnPropertyChanged("StorageRoot");
				}
			}
		}

		private bool domainEntriesChanged;
		public bool DomainEntriesChanged
		{
			get { return this.domainEntriesChanged; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.domainEntriesChanged, value))
				{
					this.OnPropertyChanging();
					this.domainEntriesChanged = value;
					this.OnPropertyChanged("DomainEntriesChanged");
				}
			}
		}

		private bool storageLogEntriesChanged;
		public bool StorageLogEntriesChanged
		{
			get { return this.storageLogEntriesChanged; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.storageLogEntriesChanged, value))
				{
					this.OnPropertyChanging();
					this.storageLogEntriesChanged = value;
					this.OnPropertyChanged("StorageLogEntriesChanged");
				}
			}
		}
	}

	/// <summary>
	/// A backup store row (table FileSys.FileBackupStore) as its list items show it: key, caption, summary
	/// and note. ItemTag and ItemDetail are its two forms.
	/// </summary>
	public abstract partial class ItemSummary : TableRecord
	{
		private string _1422317499Value;
		[Column(Name="[StoreID]", Storage="_1422317499Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _1422317499
		{
			get { return this._1422317499Value; }
			set { this.SetValue(ref this._1422317499Value, value, "_1422317499"); }
		}

		private bool _975546977Value;
		[Column(Name="[IsStoreActive]", Storage="_975546977Value", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool _975546977
		{
			get { return this._975546977Value; }
			set { this.SetValue(ref this._975546977Value, value, "_975546977"); }
		}

		private string __1554702445Value;
		[Column(Name="[RootName]", Storage="__1554702445Value", DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1554702445
		{
			get { return this.__1554702445Value; }
			set { this.SetValue(ref this.__1554702445Value, value, "__1554702445"); }
		}

		public override string EntityKey
		{
			get { return this._1422317499; }
		}

		private string caption;
		public string Caption
		{
			get { return this.caption; }
			set { this.SetValue(ref this.caption, value, "Caption"); }
		}

		private string summary;
		public string Summary
		{
			get { return this.summary; }
			set { this.SetValue(ref this.summary, value, "Summary"); }
		}

		private string note;
		public string Note
		{
			get { return this.note; }
			set { this.SetValue(ref this.note, value, "Note"); }
		}
	}

	/// <summary>
	/// A backup store (FileSys.FileBackupStore) in the form the legacy views read.
	/// </summary>
	[Table(Name="FileSys.[FileBackupStore]")]
	public partial class ItemTag : ItemSummary
	{
		private ItemContainer backupFolders;
		public ItemContainer BackupFolders
		{
			get { return this.backupFolders; }
			set { this.SetValue(ref this.backupFolders, value, "BackupFolders"); }
		}

		private EntitySet<ItemEntry> entries;
		public EntitySet<ItemEntry> Entries
		{
			get
			{
				if (this.entries == null)
				{
					this.entries = new EntitySet<ItemEntry>();
				}
				return this.entries;
			}
			set { this.SetValue(ref this.entries, value, "Entries"); }
		}

		private string summaryId;
		public string SummaryId
		{
			get { return this.summaryId; }
			set { this.SetValue(ref this.summaryId, value, "SummaryId"); }
		}

		private DomainRecord backupFiles;
		public DomainRecord BackupFiles
		{
			get { return this.backupFiles; }
			set { this.SetValue(ref this.backupFiles, value, "BackupFiles"); }
		}

		private bool entriesInvalid;
		public bool EntriesInvalid
		{
			get { return this.entriesInvalid; }
			set { this.SetValue(ref this.entriesInvalid, value, "EntriesInvalid"); }
		}
	}

	/// <summary>
	/// A backup store (FileSys.FileBackupStore) in the form the current views read.
	/// </summary>
	[Table(Name="FileSys.[FileBackupStore]")]
	public partial class ItemDetail : ItemSummary
	{
		private EntitySet<EntryChangeArgs> entries;
		public EntitySet<EntryChangeArgs> Entries
		{
			get
			{
				if (this.entries == null)
				{
					this.entries = new EntitySet<EntryChangeArgs>();
				}
				return this.entries;
			}
			set { this.SetValue(ref this.entries, value, "Entries"); }
		}

		private ActiveRecord backupFolders;
		public ActiveRecord BackupFolders
		{
			get { return this.backupFolders; }
			set { this.SetValue(ref this.backupFolders, value, "BackupFolders"); }
		}

		private DomainRecordAlt backupFiles;
		public DomainRecordAlt BackupFiles
		{
			get { return this.backupFiles; }
			set { this.SetValue(ref this.backupFiles, value, "BackupFiles"); }
		}

		private bool entriesLoaded;
		public bool EntriesLoaded
		{
			get { return this.entriesLoaded; }
			set { this.SetValue(ref this.entriesLoaded, value, "EntriesLoaded"); }
		}
	}

	/// <summary>
	/// A backup of a file (FileSys.FileBackup): its id, version and date.
	/// </summary>
	[Table(Name="FileSys.[FileBackup]")]
	public partial class ItemEntry : TableRecord
	{
		private FileSystemItem __926991476Value;
		public FileSystemItem __926991476
		{
			get { return this.__926991476Value; }
			set { this.SetValue(ref this.__926991476Value, value, "__926991476"); }
		}

		private string _266192267Value;
		[Column(Name="[BackupID]", Storage="_266192267Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _266192267
		{
			get { return this._266192267Value; }
			set { this.SetValue(ref this._266192267Value, value, "_266192267"); }
		}

		private string _932990359Value;
		[Column(Name="[VersionInfo]", Storage="_932990359Value", DbType="NVarChar(80) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string _932990359
		{
			get { return this._932990359Value; }
			set { this.SetValue(ref this._932990359Value, value, "_932990359"); }
		}

		private DateTime __197663716Value;
		[Column(Name="[BackupDate]", Storage="__197663716Value", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public DateTime __197663716
		{
			get { return this.__197663716Value; }
			set { this.SetValue(ref this.__197663716Value, value, "__197663716"); }
		}

		public override string EntityKey
		{
			get { return this._266192267; }
		}

		private string itemId;
		public string ItemId
		{
			get { return this.itemId; }
			set { this.SetValue(ref this.itemId, value, "ItemId"); }
		}
	}

	/// <summary>
	/// A backup domain (FileSys.FileBackupDomain) with its file-system type, as the data providers read
	/// it from the encoded configuration.
	/// </summary>
	[Table(Name="FileSys.[FileBackupDomain]")]
	public partial class DomainRecord : TableRecord
	{
		private string __1649851302Value;
		[Column(Name="[DomainID]", Storage="__1649851302Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string __1649851302
		{
			get { return this.__1649851302Value; }
			set { this.SetValue(ref this.__1649851302Value, value, "__1649851302"); }
		}

		private string _2121520402Value;
		[Column(Name="[DomainName]", Storage="_2121520402Value", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string _2121520402
		{
			get { return this._2121520402Value; }
			set { this.SetValue(ref this._2121520402Value, value, "_2121520402"); }
		}

		private string __450944012Value;
		[Column(Name="[DomainType]", Storage="__450944012Value", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __450944012
		{
			get { return this.__450944012Value; }
			set { this.SetValue(ref this.__450944012Value, value, "__450944012"); }
		}

		private string _1499394777Value;
		[Column(Name="[EncodingType]", Storage="_1499394777Value", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _1499394777
		{
			get { return this._1499394777Value; }
			set { this.SetValue(ref this._1499394777Value, value, "_1499394777"); }
		}

		public override string EntityKey
		{
			get { return this.__1649851302; }
		}

		private FileSysTypeRecord _2053307170Value;
		public FileSysTypeRecord _2053307170
		{
			get { return this._2053307170Value; }
			set { this.SetValue(ref this._2053307170Value, value, "_2053307170"); }
		}

		private string iD;
		public string ID
		{
			get { return this.iD; }
			set { this.SetValue(ref this.iD, value, "ID"); }
		}

		private string linkId;
		public string LinkId
		{
			get { return this.linkId; }
			set { this.SetValue(ref this.linkId, value, "LinkId"); }
		}

		private string encodingName;
		public string EncodingName
		{
			get { return this.encodingName; }
			set { this.SetValue(ref this.encodingName, value, "EncodingName"); }
		}

		private bool isInitialized;
		public bool IsInitialized
		{
			get { return this.isInitialized; }
			set { this.SetValue(ref this.isInitialized, value, "IsInitialized"); }
		}

		private object data;
		public object Data
		{
			get { return this.data; }
			set { this.SetValue(ref this.data, value, "Data"); }
		}
	}

	/// <summary>
	/// The other form of a backup domain row (FileSys.FileBackupDomain).
	/// </summary>
	[Table(Name="FileSys.[FileBackupDomain]")]
	public partial class DomainRecordAlt : TableRecord
	{
		private string __1649851302Value;
		[Column(Name="[DomainID]", Storage="__1649851302Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string __1649851302
		{
			get { return this.__1649851302Value; }
			set { this.SetValue(ref this.__1649851302Value, value, "__1649851302"); }
		}

		private string _2121520402Value;
		[Column(Name="[DomainName]", Storage="_2121520402Value", DbType="NVarChar(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string _2121520402
		{
			get { return this._2121520402Value; }
			set { this.SetValue(ref this._2121520402Value, value, "_2121520402"); }
		}

		private string __450944012Value;
		[Column(Name="[DomainType]", Storage="__450944012Value", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __450944012
		{
			get { return this.__450944012Value; }
			set { this.SetValue(ref this.__450944012Value, value, "__450944012"); }
		}

		private string _1499394777Value;
		[Column(Name="[EncodingType]", Storage="_1499394777Value", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _1499394777
		{
			get { return this._1499394777Value; }
			set { this.SetValue(ref this._1499394777Value, value, "_1499394777"); }
		}

		public override string EntityKey
		{
			get { return this.__1649851302; }
		}

		private ApiTokenEntry _2053307170Value;
		public ApiTokenEntry _2053307170
		{
			get { return this._2053307170Value; }
			set { this.SetValue(ref this._2053307170Value, value, "_2053307170"); }
		}
	}

	/// <summary>
	/// A file's info row keyed by FileId with its value; DataRecord5 is the vector-graphics form.
	/// </summary>
	public abstract partial class DataEntry : TableRecord
	{
		private string fileId;
		public string FileId
		{
			get { return this.fileId; }
			set { this.SetValue(ref this.fileId, value, "FileId"); }
		}

		private string value;
		public string Value
		{
			get { return this.value; }
			set { this.SetValue(ref this.value, value, "Value"); }
		}
	}

	/// <summary>
	/// A vector-graphics file row (FileSys.FileVectorGraphics).
	/// </summary>
	[Table(Name="FileSys.[FileVectorGraphics]")]
	public partial class DataRecord5 : DataEntry
	{
		private FileEntry8 proxyNode;
		public FileEntry8 ProxyNode
		{
			get { return this.proxyNode; }
			set { this.SetValue(ref this.proxyNode, value, "ProxyNode"); }
		}

		private string __390303800Value;
		[Column(Name="[FileID]", Storage="__390303800Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string __390303800
		{
			get { return this.__390303800Value; }
			set { this.SetValue(ref this.__390303800Value, value, "__390303800"); }
		}

		private string __1673830117Value;
		[Column(Name="[InfoPlaceHolder]", Storage="__1673830117Value", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string __1673830117
		{
			get { return this.__1673830117Value; }
			set { this.SetValue(ref this.__1673830117Value, value, "__1673830117"); }
		}

		public override string EntityKey
		{
			get { return this.__390303800; }
		}
	}

	/// <summary>
	/// A video stream row (table FileSys.FileVideoStream) keyed by its file id; CertificateEntry holds its
	/// columns.
	/// </summary>
	public abstract partial class CertificateRecord : TableRecord
	{
		private string __390303800Value;
		[Column(Name="[FileID]", Storage="__390303800Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string __390303800
		{
			get { return this.__390303800Value; }
			set { this.SetValue(ref this.__390303800Value, value, "__390303800"); }
		}

		public override string EntityKey
		{
			get { return this.__390303800; }
		}
	}

	/// <summary>
	/// A video stream (FileSys.FileVideoStream): title, length, data rate, frame size and rate.
	/// </summary>
	[Table(Name="FileSys.[FileVideoStream]")]
	public partial class CertificateEntry : CertificateRecord
	{
		private string _773793236Value;
		[Column(Name="[VideoTitle]", Storage="_773793236Value", DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _773793236
		{
			get { return this._773793236Value; }
			set { this.SetValue(ref this._773793236Value, value, "_773793236"); }
		}

		private Nullable<TimeSpan> _1675596880Value;
		[Column(Name="[VideoLength]", Storage="_1675596880Value", DbType="Time NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<TimeSpan> _1675596880
		{
			get { return this._1675596880Value; }
			set { this.SetValue(ref this._1675596880Value, value, "_1675596880"); }
		}

		private Nullable<int> __1467036747Value;
		[Column(Name="[VideoDataRate]", Storage="__1467036747Value", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<int> __1467036747
		{
			get { return this.__1467036747Value; }
			set { this.SetValue(ref this.__1467036747Value, value, "__1467036747"); }
		}

		private Nullable<int> _310031648Value;
		[Column(Name="[VideoFrameHeight]", Storage="_310031648Value", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<int> _310031648
		{
			get { return this._310031648Value; }
			set { this.SetValue(ref this._310031648Value, value, "_310031648"); }
		}

		private Nullable<int> __1437866590Value;
		[Column(Name="[VideoFrameWidth]", Storage="__1437866590Value", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<int> __1437866590
		{
			get { return this.__1437866590Value; }
			set { this.SetValue(ref this.__1437866590Value, value, "__1437866590"); }
		}

		private Nullable<int> __1495611533Value;
		[Column(Name="[VideoFrameRate]", Storage="__1495611533Value", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<int> __1495611533
		{
			get { return this.__1495611533Value; }
			set { this.SetValue(ref this.__1495611533Value, value, "__1495611533"); }
		}
	}

	/// <summary>
	/// An executable file row (table FileSys.FileExecutable) as the store items read it; DirectoryRecord2
	/// is its form with columns and handler lists.
	/// </summary>
	public abstract partial class DirectoryEntity : TableRecord
	{
	}

	/// <summary>
	/// An executable file (FileSys.FileExecutable): parameters, meta info, titles and the load flags of its
	/// handler lists. Its Label is the file id.
	/// </summary>
	[Table(Name="FileSys.[FileExecutable]")]
	public partial class DirectoryRecord2 : DirectoryEntity
	{
		private EntitySet<FileRecord16> executableList;
		public EntitySet<FileRecord16> ExecutableList
		{
			get
			{
				if (this.executableList == null)
				{
					this.executableList = new EntitySet<FileRecord16>();
				}
				return this.executableList;
			}
			set { this.SetValue(ref this.executableList, value, "ExecutableList"); }
		}

		private EntitySet<FileRecord8> dataProcList;
		public EntitySet<FileRecord8> DataProcList
		{
			get
			{
				if (this.dataProcList == null)
				{
					this.dataProcList = new EntitySet<FileRecord8>();
				}
				return this.dataProcList;
			}
			set { this.SetValue(ref this.dataProcList, value, "DataProcList"); }
		}

		/// <summary>The applications of the file's handlers, as the store item's handler list pages them.</summary>
		private EntitySet<FileRecord8> handlerList;
		public EntitySet<FileRecord8> HandlerList
		{
			get
			{
				if (this.handlerList == null)
				{
					this.handlerList = new EntitySet<FileRecord8>();
				}
				return this.handlerList;
			}
			set { this.SetValue(ref this.handlerList, value, "HandlerList"); }
		}

		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string Label
		{
			get { return base.Label; }
			set { base.Label = value; }
		}

		private string _1420770185Value;
		[Column(Name="[ExeParameters]", Storage="_1420770185Value", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _1420770185
		{
			get { return this._1420770185Value; }
			set { this.SetValue(ref this._1420770185Value, value, "_1420770185"); }
		}

		private string __423359324Value;
		[Column(Name="[MetaInfo]", Storage="__423359324Value", DbType="NVarChar(2500) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __423359324
		{
			get { return this.__423359324Value; }
			set { this.SetValue(ref this.__423359324Value, value, "__423359324"); }
		}

		public override string EntityKey
		{
			get { return this.Label; }
		}

		private string title;
		public string Title
		{
			get { return this.title; }
			set { this.SetValue(ref this.title, value, "Title"); }
		}

		private string subtitle;
		public string Subtitle
		{
			get { return this.subtitle; }
			set { this.SetValue(ref this.subtitle, value, "Subtitle"); }
		}

		private bool syncTitle;
		public bool SyncTitle
		{
			get { return this.syncTitle; }
			set { this.SetValue(ref this.syncTitle, value, "SyncTitle"); }
		}

		private bool syncSubtitle;
		public bool SyncSubtitle
		{
			get { return this.syncSubtitle; }
			set { this.SetValue(ref this.syncSubtitle, value, "SyncSubtitle"); }
		}

		private ApplicationRecordAlt proxy;
		public ApplicationRecordAlt Proxy
		{
			get { return this.proxy; }
			set { this.SetValue(ref this.proxy, value, "Proxy"); }
		}

		private bool isDataProcListLoaded;
		public bool IsDataProcListLoaded
		{
			get { return this.isDataProcListLoaded; }
			set { this.SetValue(ref this.isDataProcListLoaded, value, "IsDataProcListLoaded"); }
		}

		private bool isExecutableListLoaded;
		public bool IsExecutableListLoaded
		{
			get { return this.isExecutableListLoaded; }
			set { this.SetValue(ref this.isExecutableListLoaded, value, "IsExecutableListLoaded"); }
		}

		private bool needsFileReload;
		public bool NeedsFileReload
		{
			get { return this.needsFileReload; }
			set { this.SetValue(ref this.needsFileReload, value, "NeedsFileReload"); }
		}
	}

	/// <summary>
	/// A folder entry's access grant (FileSys.FolderEntryAccess) with its role, as the page change view shows it
	/// (PageRecord).
	/// </summary>
	[Table(Name="FileSys.[FolderEntryAccess]")]
	public partial class AssocRecord : TableRecord, PageRecord
	{
		private string __661386167Value;
		[Column(Name="[AssocID]", Storage="__661386167Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string __661386167
		{
			get { return this.__661386167Value; }
			set { this.SetValue(ref this.__661386167Value, value, "__661386167"); }
		}

		private bool __1502042647Value;
		[Column(Name="[IsNotDisabled]", Storage="__1502042647Value", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool __1502042647
		{
			get { return this.__1502042647Value; }
			set { this.SetValue(ref this.__1502042647Value, value, "__1502042647"); }
		}

		public override string EntityKey
		{
			get { return this.__661386167; }
		}

		private string displayPath;
		public string DisplayPath
		{
			get { return this.displayPath; }
			set { this.SetValue(ref this.displayPath, value, "DisplayPath"); }
		}

		private string location;
		public string Location
		{
			get { return this.location; }
			set { this.SetValue(ref this.location, value, "Location"); }
		}

		private bool isSelected;
		public bool IsSelected
		{
			get { return this.isSelected; }
			set { this.SetValue(ref this.isSelected, value, "IsSelected"); }
		}

		private AccessRoleRecord __2045809573Value;
		public AccessRoleRecord __2045809573
		{
			get { return this.__2045809573Value; }
			set { this.SetValue(ref this.__2045809573Value, value, "__2045809573"); }
		}

		private AccessRoleRecord parentItem;
		public AccessRoleRecord ParentItem
		{
			get { return this.parentItem; }
			set { this.SetValue(ref this.parentItem, value, "ParentItem"); }
		}

		private CacheItem aliasItem;
		public CacheItem AliasItem
		{
			get { return this.aliasItem; }
			set { this.SetValue(ref this.aliasItem, value, "AliasItem"); }
		}

		private FolderItem2 pathItem;
		public FolderItem2 PathItem
		{
			get { return this.pathItem; }
			set { this.SetValue(ref this.pathItem, value, "PathItem"); }
		}
	}

	/// <summary>
	/// A mail node's record: title, subtitle, path and the keys it is indexed by. AppEntryRecord and
	/// AppEntryLegacyRecord are its two forms.
	/// </summary>
	public abstract partial class MailRecord : TableRecord
	{
		private string mailKey;
		public string MailKey
		{
			get { return this.mailKey; }
			set { this.SetValue(ref this.mailKey, value, "MailKey"); }
		}

		private string _1302352103Value;
		public string _1302352103
		{
			get { return this._1302352103Value; }
			set { this.SetValue(ref this._1302352103Value, value, "_1302352103"); }
		}

		private string title;
		public string Title
		{
			get { return this.title; }
			set { this.SetValue(ref this.title, value, "Title"); }
		}

		private string subtitle;
		public string Subtitle
		{
			get { return this.subtitle; }
			set { this.SetValue(ref this.subtitle, value, "Subtitle"); }
		}

		private string path;
		public string Path
		{
			get { return this.path; }
			set { this.SetValue(ref this.path, value, "Path"); }
		}
	}

	/// <summary>
	/// A mail node record in the form the current views read.
	/// </summary>
	public partial class AppEntryRecord : MailRecord
	{
		private FileRecord19 link;
		public FileRecord19 Link
		{
			get { return this.link; }
			set { this.SetValue(ref this.link, value, "Link"); }
		}
	}

	/// <summary>
	/// A mail node record in the form the legacy views read.
	/// </summary>
	public partial class AppEntryLegacyRecord : MailRecord
	{
		private FolderRecord link;
		public FolderRecord Link
		{
			get { return this.link; }
			set { this.SetValue(ref this.link, value, "Link"); }
		}
	}

	/// <summary>
	/// A folder entry note (table FileSys.FolderEntryNote) as its row view reads it: ids, title, text and
	/// last change. ItemSummary2 and ItemDetail2 are its two forms and the bases of the two note rows
	/// (FolderEntryNote and AuditRecord), so the note pages page the notes a folder entry holds; a note row
	/// keeps its columns in its own members, a form made by the view (a new row) keeps them here. The row
	/// key (_73495553) is NoteID, IdentityId the author (AuthorID) and NoteText the note.
	/// </summary>
	public abstract partial class ItemOptions : FolderEntryNoteBase
	{
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected override void RaisePropertyChanging()
		{
			if (this.PropertyChanging != null) this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(String.Empty));
		}

		protected override void RaisePropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null) this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		private bool isNoteLoaded;
		public bool IsNoteLoaded
		{
			get { return this.isNoteLoaded; }
			set { this.SetValue(ref this.isNoteLoaded, value, "IsNoteLoaded"); }
		}

		private string noteId;
		public override string NoteId
		{
			get { return this.noteId; }
			set { this.SetValue(ref this.noteId, value, "NoteId"); }
		}

		public string _73495553 { get { return this.NoteId; } set { this.NoteId = value; } }

		private string entryId;
		public override string EntryId
		{
			get { return this.entryId; }
			set { this.SetValue(ref this.entryId, value, "EntryId"); }
		}

		private string authorId;
		public override string AuthorId
		{
			get { return this.authorId; }
			set { this.SetValue(ref this.authorId, value, "AuthorId"); }
		}

		public string IdentityId { get { return this.AuthorId; } set { this.AuthorId = value; } }

		private DateTime createTime;
		public override DateTime CreateTime
		{
			get { return this.createTime; }
			set { this.SetValue(ref this.createTime, value, "CreateTime"); }
		}

		private string title;
		public override string Title
		{
			get { return this.title; }
			set { this.SetValue(ref this.title, value, "Title"); }
		}

		private string note;
		public override string Note
		{
			get { return this.note; }
			set { this.SetValue(ref this.note, value, "Note"); }
		}

		public string NoteText { get { return this.Note; } set { this.Note = value; } }

		private Nullable<DateTime> lastModified;
		public override Nullable<DateTime> LastModified
		{
			get { return this.lastModified; }
			set { this.SetValue(ref this.lastModified, value, "LastModified"); }
		}
	}

	/// <summary>
	/// A folder entry note in the form the current views read, with its author: the base of FolderEntryNote.
	/// </summary>
	public partial class ItemSummary2 : ItemOptions
	{
		private CacheItem folderEntry;
		public CacheItem FolderEntry
		{
			get { return this.folderEntry; }
			set { this.SetValue(ref this.folderEntry, value, "FolderEntry"); }
		}

		private AccessIdentityRecordPrimary accessIdentity;
		public AccessIdentityRecordPrimary AccessIdentity
		{
			get { return this.accessIdentity; }
			set { this.SetValue(ref this.accessIdentity, value, "AccessIdentity"); }
		}

		private AccessIdentityRecordPrimary _679058750Value;
		public AccessIdentityRecordPrimary _679058750
		{
			get { return this._679058750Value; }
			set { this.SetValue(ref this._679058750Value, value, "_679058750"); }
		}

		public override AccountRecordBase NoteLink { get { return this.AccessIdentity; } }
		public override RecordBase FolderLink { get { return this.FolderEntry; } }
	}

	/// <summary>
	/// A folder entry note in the form the legacy views read, with its author: the base of AuditRecord.
	/// </summary>
	public partial class ItemDetail2 : ItemOptions
	{
		private FileRecord25 folderEntry;
		public FileRecord25 FolderEntry
		{
			get { return this.folderEntry; }
			set { this.SetValue(ref this.folderEntry, value, "FolderEntry"); }
		}

		private AccessIdentityRecordSecondary accessIdentity;
		public AccessIdentityRecordSecondary AccessIdentity
		{
			get { return this.accessIdentity; }
			set { this.SetValue(ref this.accessIdentity, value, "AccessIdentity"); }
		}

		private AccessIdentityRecordSecondary _679058750Value;
		public AccessIdentityRecordSecondary _679058750
		{
			get { return this._679058750Value; }
			set { this.SetValue(ref this._679058750Value, value, "_679058750"); }
		}

		public override AccountRecordBase NoteLink { get { return this.AccessIdentity; } }
		public override RecordBase FolderLink { get { return this.FolderEntry; } }
	}

	/// <summary>
	/// A thumbnail handler record of a web-url file.
	/// </summary>
	public partial class LinkItem2 : TableRecord
	{
	}

	/// <summary>
	/// An audio handler row (table FileSys.FileCustomAudioHandler) as the file items read it, with its
	/// application and file ids under their column names. DataRecord3 and ArchiveRecord are its two forms.
	/// </summary>
	public abstract partial class DataRecord : TableRecord
	{
		private string __189434894Value;
		[Column(Name="[ApplicationID]", Storage="__189434894Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string __189434894
		{
			get { return this.__189434894Value; }
			set { this.SetValue(ref this.__189434894Value, value, "__189434894"); }
		}

		private string __390303800Value;
		[Column(Name="[FileID]", Storage="__390303800Value", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string __390303800
		{
			get { return this.__390303800Value; }
			set { this.SetValue(ref this.__390303800Value, value, "__390303800"); }
		}

		private Nullable<double> __1486825202Value;
		[Column(Name="[AssocWeight]", Storage="__1486825202Value", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<double> __1486825202
		{
			get { return this.__1486825202Value; }
			set { this.SetValue(ref this.__1486825202Value, value, "__1486825202"); }
		}

		private string __433524127Value;
		[Column(Name="[CmdLineParameters]", Storage="__433524127Value", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __433524127
		{
			get { return this.__433524127Value; }
			set { this.SetValue(ref this.__433524127Value, value, "__433524127"); }
		}

		private Nullable<bool> _889596124Value;
		[Column(Name="[RunAsAdmin]", Storage="_889596124Value", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<bool> _889596124
		{
			get { return this._889596124Value; }
			set { this.SetValue(ref this._889596124Value, value, "_889596124"); }
		}

		public override string EntityKey
		{
			get { return this.__189434894 + ":" + this.__390303800; }
		}

		public string ApplicationID
		{
			get { return this.__189434894; }
			set { this.__189434894 = value; }
		}

		public string FileID
		{
			get { return this.__390303800; }
			set { this.__390303800 = value; }
		}

		/// <summary>
		/// RunAsAdmin, under the name FileSystemShellView's node 4 query (OrderByQuery) orders by.
		/// </summary>
		public Nullable<bool> IsFlagged
		{
			get { return this._889596124; }
			set { this._889596124 = value; }
		}

		// The columns under the names FileSystemShellView's column switch and sort steps read them by:
		// ApplicationID (Name2), CmdLineParameters (Path2), AssocWeight (Size), RunAsAdmin (IsSelected).
		public string Name2
		{
			get { return this.__189434894; }
			set { this.__189434894 = value; }
		}

		public string Path2
		{
			get { return this.__433524127; }
			set { this.__433524127 = value; }
		}

		public Nullable<double> Size
		{
			get { return this.__1486825202; }
			set { this.__1486825202 = value; }
		}

		public Nullable<bool> IsSelected
		{
			get { return this._889596124; }
			set { this._889596124 = value; }
		}
	}

	/// <summary>
	/// An audio handler row (FileSys.FileCustomAudioHandler) in the form the legacy views read, with its audio
	/// file.
	/// </summary>
	[Table(Name="FileSys.[FileCustomAudioHandler]")]
	public partial class DataRecord3 : DataRecord
	{
		private FileRecord8 fileNode;
		public FileRecord8 FileNode
		{
			get { return this.fileNode; }
			set { this.SetValue(ref this.fileNode, value, "FileNode"); }
		}

		private AudioEntity folderNode;
		public AudioEntity FolderNode
		{
			get { return this.folderNode; }
			set { this.SetValue(ref this.folderNode, value, "FolderNode"); }
		}
	}

	/// <summary>
	/// An audio handler row (FileSys.FileCustomAudioHandler) in the form the current views read, with its
	/// application.
	/// </summary>
	[Table(Name="FileSys.[FileCustomAudioHandler]")]
	public partial class ArchiveRecord : DataRecord
	{
		private ApplicationRecord fileNode;
		public ApplicationRecord FileNode
		{
			get { return this.fileNode; }
			set { this.SetValue(ref this.fileNode, value, "FileNode"); }
		}
	}

	/// <summary>
	/// An executable handler row (FileSys.FileExecutableHandler) as the file entry models read it (DataRecord2),
	/// under the names the application criteria give its columns, with the executable it runs.
	/// </summary>
	[Table(Name="FileSys.[FileExecutableHandler]")]
	public partial class ApplicationEntry : TableRecord, DataRecord2
	{
		private string name2;
		[Column(Name="[ApplicationID]", Storage="name2", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string Name2
		{
			get { return this.name2; }
			set { this.SetValue(ref this.name2, value, "Name2"); }
		}

		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string Label
		{
			get { return base.Label; }
			set { base.Label = value; }
		}

		private string path2;
		[Column(Name="[CmdLineParameters]", Storage="path2", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string Path2
		{
			get { return this.path2; }
			set { this.SetValue(ref this.path2, value, "Path2"); }
		}

		private Nullable<double> size;
		[Column(Name="[AssocWeight]", Storage="size", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<double> Size
		{
			get { return this.size; }
			set { this.SetValue(ref this.size, value, "Size"); }
		}

		private Nullable<bool> isSelected;
		[Column(Name="[RunAsAdmin]", Storage="isSelected", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<bool> IsSelected
		{
			get { return this.isSelected; }
			set { this.SetValue(ref this.isSelected, value, "IsSelected"); }
		}

		public override string EntityKey
		{
			get { return this.Name2 + ":" + this.Label; }
		}

		public string AppId
		{
			get { return this.Name2; }
			set { this.Name2 = value; }
		}

		public string FileId
		{
			get { return this.Label; }
			set { this.Label = value; }
		}

		private FileRecord8 fileChild;
		public FileRecord8 FileChild
		{
			get { return this.fileChild; }
			set { this.SetValue(ref this.fileChild, value, "FileChild"); }
		}

		private DirectoryRecord2 directoryChild;
		public DirectoryRecord2 DirectoryChild
		{
			get { return this.directoryChild; }
			set { this.SetValue(ref this.directoryChild, value, "DirectoryChild"); }
		}
	}

	/// <summary>
	/// Join: a video handler row (FileSys.FileCustomVideoHandler) as the file items and the data providers read it,
	/// on FileCustomVideoHandler: its columns under the names the application criteria give the handler rows
	/// (Name2, Label, Path2, Size, IsSelected), the ids it is keyed by, the application entry the providers fill
	/// from the configuration, and the marks the views keep on it. Its columns are re-stated so that it maps its
	/// table itself.
	/// </summary>
	[Table(Name="FileSys.[FileCustomVideoHandler]")]
	public partial class AppEntry : FileCustomVideoHandler
	{
		public string Id
		{
			get { return this.EntityKey; }
		}

		[Column(Name="[ApplicationID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId
		{
			get { return base.ApplicationId; }
			set { base.ApplicationId = value; }
		}

		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId
		{
			get { return base.FileId; }
			set { base.FileId = value; }
		}

		[Column(Name="[AssocWeight]", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override Nullable<double> AssocWeight
		{
			get { return base.AssocWeight; }
			set { base.AssocWeight = value; }
		}

		[Column(Name="[CmdLineParameters]", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters
		{
			get { return base.CmdLineParameters; }
			set { base.CmdLineParameters = value; }
		}

		[Column(Name="[RunAsAdmin]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override Nullable<bool> RunAsAdmin
		{
			get { return base.RunAsAdmin; }
			set { base.RunAsAdmin = value; }
		}

		public string Name2
		{
			get { return this.ApplicationId; }
			set { this.ApplicationId = value; }
		}

		public string Label
		{
			get { return this.FileId; }
			set { this.FileId = value; }
		}

		public string Path2
		{
			get { return this.CmdLineParameters; }
			set { this.CmdLineParameters = value; }
		}

		public Nullable<double> Size
		{
			get { return this.AssocWeight; }
			set { this.AssocWeight = value; }
		}

		public Nullable<bool> IsSelected
		{
			get { return this.RunAsAdmin; }
			set { this.RunAsAdmin = value; }
		}

		public string AppID
		{
			get { return this.ApplicationId; }
			set { this.ApplicationId = value; }
		}

		public string AppId
		{
			get { return this.ApplicationId; }
			set { this.ApplicationId = value; }
		}

		public string AppKey
		{
			get { return this.ApplicationId; }
		}

		public string FileKey
		{
			get { return this.FileId; }
		}

		private string name;
		public string Name
		{
			get { return this.name; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.name, value))
				{
					this.SendPropertyChanging();
					this.name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}

		private string version;
		public string Version
		{
			get { return this.version; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.version, value))
				{
					this.SendPropertyChanging();
					this.version = value;
					this.SendPropertyChanged("Version");
				}
			}
		}

		private string edition;
		public string Edition
		{
			get { return this.edition; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.edition, value))
				{
					this.SendPropertyChanging();
					this.edition = value;
					this.SendPropertyChanged("Edition");
				}
			}
		}

		private string extensions;
		public string Extensions
		{
			get { return this.extensions; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.extensions, value))
				{
					this.SendPropertyChanging();
					this.extensions = value;
					this.SendPropertyChanged("Extensions");
				}
			}
		}

		private string appPath;
		public string AppPath
		{
			get { return this.appPath; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.appPath, value))
				{
					this.SendPropertyChanging();
					this.appPath = value;
					this.SendPropertyChanged("AppPath");
				}
			}
		}

		private string filePath;
		public string FilePath
		{
			get { return this.filePath; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.filePath, value))
				{
					this.SendPropertyChanging();
					this.filePath = value;
					this.SendPropertyChanged("FilePath");
				}
			}
		}

		private string _795657202Value;
		public string _795657202
		{
			get { return this._795657202Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this._795657202Value, value))
				{
					this.SendPropertyChanging();
					this._795657202Value = value;
					this.SendPropertyChanged("_795657202");
				}
			}
		}

		private bool isNewEntity;
		public bool IsNewEntity
		{
			get { return this.isNewEntity; }
			set { this.isNewEntity = value; }
		}

		private bool isPinned;
		public bool IsPinned
		{
			get { return this.isPinned; }
			set { this.isPinned = value; }
		}

		private bool isDeferred;
		public bool IsDeferred
		{
			get { return this.isDeferred; }
			set { this.isDeferred = value; }
		}

		private bool isHidden;
		public bool IsHidden
		{
			get { return this.isHidden; }
			set { this.isHidden = value; }
		}

		private bool isStale;
		public bool _52993035
		{
			get { return this.isStale; }
			set { this.isStale = value; }
		}

		private bool needsRefresh;
		public bool NeedsRefresh
		{
			get { return this.needsRefresh; }
			set { this.needsRefresh = value; }
		}

		private bool needsReload;
		public bool NeedsReload
		{
			get { return this.needsReload; }
			set { this.needsReload = value; }
		}
	}

	/// <summary>
	/// A video handler row (FileSys.FileCustomVideoHandler) with the application records it links to.
	/// </summary>
	[Table(Name="FileSys.[FileCustomVideoHandler]")]
	public partial class ForeignRecord : AppEntry
	{
		private FileItem textNodeValue;
		public FileItem TextNodeValue
		{
			get { return this.textNodeValue; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<FileItem>.Default.Equals(this.textNodeValue, value))
				{
					this.SendPropertyChanging();
					this.textNodeValue = value;
					this.SendPropertyChanged("TextNodeValue");
				}
			}
		}

		private ApplicationRecord fileHandler;
		public ApplicationRecord FileHandler
		{
			get { return this.fileHandler; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<ApplicationRecord>.Default.Equals(this.fileHandler, value))
				{
					this.SendPropertyChanging();
					this.fileHandler = value;
					this.SendPropertyChanged("FileHandler");
				}
			}
		}

		private ApplicationRecord fileNodeValue;
		public ApplicationRecord FileNodeValue
		{
			get { return this.fileNodeValue; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<ApplicationRecord>.Default.Equals(this.fileNodeValue, value))
				{
					this.SendPropertyChanging();
					this.fileNodeValue = value;
					this.SendPropertyChanged("FileNodeValue");
				}
			}
		}
	}

	/// <summary>
	/// A data-processing application as the change lists show it (FileChangeItem): its texts and keys, its
	/// handler sets with their reload flags and its archive entry.
	/// </summary>
	public partial class ApplicationRecord : TableRecord, FileChangeItem
	{
		private string applID;
		public string ApplID
		{
			get { return this.applID; }
			set { this.SetValue(ref this.applID, value, "ApplID"); }
		}

		private string appEdition;
		public string AppEdition
		{
			get { return this.appEdition; }
			set { this.SetValue(ref this.appEdition, value, "AppEdition"); }
		}

		private string appVersion;
		public string AppVersion
		{
			get { return this.appVersion; }
			set { this.SetValue(ref this.appVersion, value, "AppVersion"); }
		}

		private string __1507389540Value;
		public string __1507389540
		{
			get { return this.__1507389540Value; }
			set { this.SetValue(ref this.__1507389540Value, value, "__1507389540"); }
		}

		private string _611387507Value;
		public string _611387507
		{
			get { return this._611387507Value; }
			set { this.SetValue(ref this._611387507Value, value, "_611387507"); }
		}

		private string title;
		public string Title
		{
			get { return this.title; }
			set { this.SetValue(ref this.title, value, "Title"); }
		}

		private string subtitle;
		public string Subtitle
		{
			get { return this.subtitle; }
			set { this.SetValue(ref this.subtitle, value, "Subtitle"); }
		}

		private string extra;
		public string Extra
		{
			get { return this.extra; }
			set { this.SetValue(ref this.extra, value, "Extra"); }
		}

		private string publisher;
		public string Publisher
		{
			get { return this.publisher; }
			set { this.SetValue(ref this.publisher, value, "Publisher"); }
		}

		private string version;
		public string Version
		{
			get { return this.version; }
			set { this.SetValue(ref this.version, value, "Version"); }
		}

		private string taskKey;
		public string TaskKey
		{
			get { return this.taskKey; }
			set { this.SetValue(ref this.taskKey, value, "TaskKey"); }
		}

		private string sortKey;
		public string SortKey
		{
			get { return this.sortKey; }
			set { this.SetValue(ref this.sortKey, value, "SortKey"); }
		}

		private string secondarySortKey;
		public string SecondarySortKey
		{
			get { return this.secondarySortKey; }
			set { this.SetValue(ref this.secondarySortKey, value, "SecondarySortKey"); }
		}

		private string fieldValue;
		public string FieldValue
		{
			get { return this.fieldValue; }
			set { this.SetValue(ref this.fieldValue, value, "FieldValue"); }
		}

		private string pathValue;
		public string PathValue
		{
			get { return this.pathValue; }
			set { this.SetValue(ref this.pathValue, value, "PathValue"); }
		}

		public override string EntityKey
		{
			get { return this.ApplID; }
		}

		string FileChangeItem.ID
		{
			get { return this.EntityKey; }
			set { this.ApplID = value; }
		}

		string FileChangeItem.Key
		{
			get { return this.EntityKey; }
		}

		private FileEntry13 archive;
		public FileEntry13 Archive
		{
			get { return this.archive; }
			set { this.SetValue(ref this.archive, value, "Archive"); }
		}

		private EntitySet<ArchiveRecord> fileCustomAudioHandlers;
		public EntitySet<ArchiveRecord> FileCustomAudioHandlers
		{
			get
			{
				if (this.fileCustomAudioHandlers == null)
				{
					this.fileCustomAudioHandlers = new EntitySet<ArchiveRecord>();
				}
				return this.fileCustomAudioHandlers;
			}
			set { this.SetValue(ref this.fileCustomAudioHandlers, value, "FileCustomAudioHandlers"); }
		}

		private EntitySet<FileRecordSource> fileCustomDataHandlers;
		public EntitySet<FileRecordSource> FileCustomDataHandlers
		{
			get
			{
				if (this.fileCustomDataHandlers == null)
				{
					this.fileCustomDataHandlers = new EntitySet<FileRecordSource>();
				}
				return this.fileCustomDataHandlers;
			}
			set { this.SetValue(ref this.fileCustomDataHandlers, value, "FileCustomDataHandlers"); }
		}

		private EntitySet<FileEntry14> fileCustomImageHandlers;
		public EntitySet<FileEntry14> FileCustomImageHandlers
		{
			get
			{
				if (this.fileCustomImageHandlers == null)
				{
					this.fileCustomImageHandlers = new EntitySet<FileEntry14>();
				}
				return this.fileCustomImageHandlers;
			}
			set { this.SetValue(ref this.fileCustomImageHandlers, value, "FileCustomImageHandlers"); }
		}

		private EntitySet<ForeignRecord> fileCustomVideoHandlers;
		public EntitySet<ForeignRecord> FileCustomVideoHandlers
		{
			get
			{
				if (this.fileCustomVideoHandlers == null)
				{
					this.fileCustomVideoHandlers = new EntitySet<ForeignRecord>();
				}
				return this.fileCustomVideoHandlers;
			}
			set { this.SetValue(ref this.fileCustomVideoHandlers, value, "FileCustomVideoHandlers"); }
		}

		private EntitySet<ApplicationRecord2> fileCustomWebUrlHandlers;
		public EntitySet<ApplicationRecord2> FileCustomWebUrlHandlers
		{
			get
			{
				if (this.fileCustomWebUrlHandlers == null)
				{
					this.fileCustomWebUrlHandlers = new EntitySet<ApplicationRecord2>();
				}
				return this.fileCustomWebUrlHandlers;
			}
			set { this.SetValue(ref this.fileCustomWebUrlHandlers, value, "FileCustomWebUrlHandlers"); }
		}

		private EntitySet<FileRecord16> fileExecutableHandlers;
		public EntitySet<FileRecord16> FileExecutableHandlers
		{
			get
			{
				if (this.fileExecutableHandlers == null)
				{
					this.fileExecutableHandlers = new EntitySet<FileRecord16>();
				}
				return this.fileExecutableHandlers;
			}
			set { this.SetValue(ref this.fileExecutableHandlers, value, "FileExecutableHandlers"); }
		}

		private EntitySet<ColumnDescriptor> fileLibraryHandlers;
		public EntitySet<ColumnDescriptor> FileLibraryHandlers
		{
			get
			{
				if (this.fileLibraryHandlers == null)
				{
					this.fileLibraryHandlers = new EntitySet<ColumnDescriptor>();
				}
				return this.fileLibraryHandlers;
			}
			set { this.SetValue(ref this.fileLibraryHandlers, value, "FileLibraryHandlers"); }
		}

		private bool hidden;
		public bool Hidden
		{
			get { return this.hidden; }
			set { this.SetValue(ref this.hidden, value, "Hidden"); }
		}

		private bool hasCustomTitle;
		public bool HasCustomTitle
		{
			get { return this.hasCustomTitle; }
			set { this.SetValue(ref this.hasCustomTitle, value, "HasCustomTitle"); }
		}

		private bool isDescriptionLoaded;
		public bool IsDescriptionLoaded
		{
			get { return this.isDescriptionLoaded; }
			set { this.SetValue(ref this.isDescriptionLoaded, value, "IsDescriptionLoaded"); }
		}

		private bool needsAudioReload;
		public bool NeedsAudioReload
		{
			get { return this.needsAudioReload; }
			set { this.SetValue(ref this.needsAudioReload, value, "NeedsAudioReload"); }
		}

		private bool needsCustomReload;
		public bool NeedsCustomReload
		{
			get { return this.needsCustomReload; }
			set { this.SetValue(ref this.needsCustomReload, value, "NeedsCustomReload"); }
		}

		private bool needsImageReload;
		public bool NeedsImageReload
		{
			get { return this.needsImageReload; }
			set { this.SetValue(ref this.needsImageReload, value, "NeedsImageReload"); }
		}

		private bool needsVideoReload;
		public bool NeedsVideoReload
		{
			get { return this.needsVideoReload; }
			set { this.SetValue(ref this.needsVideoReload, value, "NeedsVideoReload"); }
		}

		private bool needsWebUrlReload;
		public bool NeedsWebUrlReload
		{
			get { return this.needsWebUrlReload; }
			set { this.SetValue(ref this.needsWebUrlReload, value, "NeedsWebUrlReload"); }
		}

		private bool needsExecutableReload;
		public bool NeedsExecutableReload
		{
			get { return this.needsExecutableReload; }
			set { this.SetValue(ref this.needsExecutableReload, value, "NeedsExecutableReload"); }
		}

		private bool needsLibraryReload;
		public bool NeedsLibraryReload
		{
			get { return this.needsLibraryReload; }
			set { this.SetValue(ref this.needsLibraryReload, value, "NeedsLibraryReload"); }
		}
	}

	/// <summary>
	/// A web-url handler row (FileSys.FileCustomWebUrlHandler, FileRecord10) with its application and the web url
	/// and entries it links to.
	/// </summary>
	[Table(Name="FileSys.[FileCustomWebUrlHandler]")]
	public partial class ApplicationRecord2 : FileRecord10
	{
		private ApplicationRecord applicationNodeValue;
		public ApplicationRecord ApplicationNodeValue
		{
			get { return this.applicationNodeValue; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<ApplicationRecord>.Default.Equals(this.applicationNodeValue, value))
				{
					this.SendPropertyChanging();
					this.applicationNodeValue = value;
					this.SendPropertyChanged("ApplicationNodeValue");
				}
			}
		}

		private ApplicationRecord linkedEntry;
		public ApplicationRecord LinkedEntry
		{
			get { return this.linkedEntry; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<ApplicationRecord>.Default.Equals(this.linkedEntry, value))
				{
					this.SendPropertyChanging();
					this.linkedEntry = value;
					this.SendPropertyChanged("LinkedEntry");
				}
			}
		}

		private FileRecord7 linkedItem;
		public FileRecord7 LinkedItem
		{
			get { return this.linkedItem; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<FileRecord7>.Default.Equals(this.linkedItem, value))
				{
					this.SendPropertyChanging();
					this.linkedItem = value;
					this.SendPropertyChanged("LinkedItem");
				}
			}
		}
	}

	/// <summary>
	/// The other form of a web-url handler row (FileSys.FileCustomWebUrlHandler, FileRecord10), with the policy entry
	/// of its file and the application records it links to.
	/// </summary>
	[Table(Name="FileSys.[FileCustomWebUrlHandler]")]
	public partial class DirectoryRecord : FileRecord10
	{
		private PolicyEntry fileNodeValue;
		public PolicyEntry FileNodeValue
		{
			get { return this.fileNodeValue; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<PolicyEntry>.Default.Equals(this.fileNodeValue, value))
				{
					this.SendPropertyChanging();
					this.fileNodeValue = value;
					this.SendPropertyChanged("FileNodeValue");
				}
			}
		}

		private FileRecord8 applicationNodeValue;
		public FileRecord8 ApplicationNodeValue
		{
			get { return this.applicationNodeValue; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<FileRecord8>.Default.Equals(this.applicationNodeValue, value))
				{
					this.SendPropertyChanging();
					this.applicationNodeValue = value;
					this.SendPropertyChanged("ApplicationNodeValue");
				}
			}
		}

		private FileRecord8 linkedEntry;
		public FileRecord8 LinkedEntry
		{
			get { return this.linkedEntry; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<FileRecord8>.Default.Equals(this.linkedEntry, value))
				{
					this.SendPropertyChanging();
					this.linkedEntry = value;
					this.SendPropertyChanged("LinkedEntry");
				}
			}
		}
	}

	/// <summary>
	/// A library handler row (FileSys.FileLibraryHandler, FileRecord11) with its application and library.
	/// </summary>
	[Table(Name="FileSys.[FileLibraryHandler]")]
	public partial class ColumnDescriptor : FileRecord11
	{
		private bool _52993035Value;
		public bool _52993035
		{
			get { return this._52993035Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this._52993035Value, value))
				{
					this.SendPropertyChanging();
					this._52993035Value = value;
					this.SendPropertyChanged("_52993035");
				}
			}
		}

		private ApplicationRecord currentFileNode;
		public ApplicationRecord CurrentFileNode
		{
			get { return this.currentFileNode; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<ApplicationRecord>.Default.Equals(this.currentFileNode, value))
				{
					this.SendPropertyChanging();
					this.currentFileNode = value;
					this.SendPropertyChanged("CurrentFileNode");
				}
			}
		}

		private ApplicationRecord fileNode;
		public ApplicationRecord FileNode
		{
			get { return this.fileNode; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<ApplicationRecord>.Default.Equals(this.fileNode, value))
				{
					this.SendPropertyChanging();
					this.fileNode = value;
					this.SendPropertyChanged("FileNode");
				}
			}
		}

		private FileRecord23 folderNode;
		public FileRecord23 FolderNode
		{
			get { return this.folderNode; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<FileRecord23>.Default.Equals(this.folderNode, value))
				{
					this.SendPropertyChanging();
					this.folderNode = value;
					this.SendPropertyChanged("FolderNode");
				}
			}
		}
	}

	/// <summary>
	/// An application file (FileSys.FileApplication, FileRecord15) with its folder entry and the executables and
	/// libraries it lists, and their load flags.
	/// </summary>
	[Table(Name="FileSys.[FileApplication]")]
	public partial class ApplicationRecordAlt : FileRecord15
	{
		private bool isPinned;
		public bool IsPinned
		{
			get { return this.isPinned; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.isPinned, value))
				{
					this.SendPropertyChanging();
					this.isPinned = value;
					this.SendPropertyChanged("IsPinned");
				}
			}
		}

		private AccessKeyEntry folder;
		public AccessKeyEntry Folder
		{
			get { return this.folder; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<AccessKeyEntry>.Default.Equals(this.folder, value))
				{
					this.SendPropertyChanging();
					this.folder = value;
					this.SendPropertyChanged("Folder");
				}
			}
		}

		private EntitySet<DirectoryRecord2> items;
		public EntitySet<DirectoryRecord2> Items
		{
			get
			{
				if (this.items == null)
				{
					this.items = new EntitySet<DirectoryRecord2>();
				}
				return this.items;
			}
			set
			{
				if (this.items != value)
				{
					this.SendPropertyChanging();
					this.items = value;
					this.SendPropertyChanged("Items");
				}
			}
		}

		private bool itemsLoaded;
		public bool ItemsLoaded
		{
			get { return this.itemsLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.itemsLoaded, value))
				{
					this.SendPropertyChanging();
					this.itemsLoaded = value;
					this.SendPropertyChanged("ItemsLoaded");
				}
			}
		}

		private EntitySet<FolderEntry2> libraries;
		public EntitySet<FolderEntry2> Libraries
		{
			get
			{
				if (this.libraries == null)
				{
					this.libraries = new EntitySet<FolderEntry2>();
				}
				return this.libraries;
			}
			set
			{
				if (this.libraries != value)
				{
					this.SendPropertyChanging();
					this.libraries = value;
					this.SendPropertyChanged("Libraries");
				}
			}
		}

		private bool librariesLoaded;
		public bool LibrariesLoaded
		{
			get { return this.librariesLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.librariesLoaded, value))
				{
					this.SendPropertyChanging();
					this.librariesLoaded = value;
					this.SendPropertyChanged("LibrariesLoaded");
				}
			}
		}
	}

	/// <summary>
	/// An audio stream (FileSys.FileAudioStream) in the form the list items read: FileRecord22 (FileAudioStream2) under
	/// the property names the filters give its columns (each the field whose data member is that column), with
	/// its media streams and the audio entities of its window.
	/// </summary>
	[Table(Name="FileSys.[FileAudioStream]")]
	public partial class AudioRecordAlt : FileRecord22
	{
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public new string __390303800
		{
			get { return this.FileName; }
			set { this.FileName = value; }
		}

		[Column(Name="[AudioTitle]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __2101080005
		{
			get { return this.AudioTitle; }
			set { this.AudioTitle = value; }
		}

		[Column(Name="[AudioAlbum]", DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __41956771
		{
			get { return this.AudioAlbum; }
			set { this.AudioAlbum = value; }
		}

		[Column(Name="[AudioGenre]", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new string __733666463
		{
			get { return this.AudioGenre; }
			set { this.AudioGenre = value; }
		}

		[Column(Name="[AudioAuthor]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new string _588733331
		{
			get { return this.AudioAuthor; }
			set { this.AudioAuthor = value; }
		}

		[Column(Name="[AudioLength]", DbType="Time NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<TimeSpan> __1564892966
		{
			get { return this.AudioLength; }
			set { this.AudioLength = value; }
		}

		[Column(Name="[AduioTrackNumber]", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<int> _1405470689
		{
			get { return this.TrackNumber; }
			set { this.TrackNumber = value; }
		}

		[Column(Name="[AudioAlbumAuthor]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new string __1968144817
		{
			get { return this.AudioAlbumAuthor; }
			set { this.AudioAlbumAuthor = value; }
		}

		[Column(Name="[AudioBitRate]", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<int> __2001715417
		{
			get { return this.AudioBitRate; }
			set { this.AudioBitRate = value; }
		}

		[Column(Name="[AudioYear]", DbType="NVarChar(20) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new string _1879619971
		{
			get { return this.AudioYear; }
			set { this.AudioYear = value; }
		}

		private bool cacheThumbnails;
		public bool CacheThumbnails
		{
			get { return this.cacheThumbnails; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.cacheThumbnails, value))
				{
					this.RaisePropertyChanging();
					this.cacheThumbnails = value;
					this.RaisePropertyChanged("CacheThumbnails");
				}
			}
		}

		private DataRecord4 streams;
		public DataRecord4 Streams
		{
			get { return this.streams; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<DataRecord4>.Default.Equals(this.streams, value))
				{
					this.RaisePropertyChanging();
					this.streams = value;
					this.RaisePropertyChanged("Streams");
				}
			}
		}

		private bool streamsLoaded;
		public bool StreamsLoaded
		{
			get { return this.streamsLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.streamsLoaded, value))
				{
					this.RaisePropertyChanging();
					this.streamsLoaded = value;
					this.RaisePropertyChanged("StreamsLoaded");
				}
			}
		}

		private EntitySet<AudioEntity> window;
		public EntitySet<AudioEntity> Window
		{
			get
			{
				if (this.window == null)
				{
					this.window = new EntitySet<AudioEntity>();
				}
				return this.window;
			}
			set
			{
				if (this.window != value)
				{
					this.RaisePropertyChanging();
					this.window = value;
					this.RaisePropertyChanged("Window");
				}
			}
		}
	}

	/// <summary>
	/// An audio stream row (FileSys.FileAudioStream, FileRecord12) as an audio file's page set reads it: keyed by
	/// its file id, with the audio stream it shows and the load flags of its pages.
	/// </summary>
	[Table(Name="FileSys.[FileAudioStream]")]
	public partial class AudioEntity : FileRecord12
	{
		private EntitySet<DataRecord3> pages;
		public EntitySet<DataRecord3> Pages
		{
			get
			{
				if (this.pages == null)
				{
					this.pages = new EntitySet<DataRecord3>();
				}
				return this.pages;
			}
			set
			{
				if (this.pages != value)
				{
					this.SendPropertyChanging();
					this.pages = value;
					this.SendPropertyChanged("Pages");
				}
			}
		}

		public string __390303800
		{
			get { return this.FileId; }
			set { this.FileId = value; }
		}

		private AudioRecordAlt currentNode;
		public AudioRecordAlt CurrentNode
		{
			get { return this.currentNode; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<AudioRecordAlt>.Default.Equals(this.currentNode, value))
				{
					this.SendPropertyChanging();
					this.currentNode = value;
					this.SendPropertyChanged("CurrentNode");
				}
			}
		}

		private bool isPagesLoaded;
		public bool IsPagesLoaded
		{
			get { return this.isPagesLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.isPagesLoaded, value))
				{
					this.SendPropertyChanging();
					this.isPagesLoaded = value;
					this.SendPropertyChanged("IsPagesLoaded");
				}
			}
		}

		private bool needsFileReload;
		public bool NeedsFileReload
		{
			get { return this.needsFileReload; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.needsFileReload, value))
				{
					this.SendPropertyChanging();
					this.needsFileReload = value;
					this.SendPropertyChanged("NeedsFileReload");
				}
			}
		}
	}

	/// <summary>
	/// A media stream (FileSys.FileMediaStream) as the media criteria query it: FileRecord (FileMediaStream) under the
	/// property names the filters give its columns (each the FileMediaStream field whose data member is that column).
	/// </summary>
	[Table(Name="FileSys.[FileMediaStream]")]
	public partial class DataRecord4 : FileRecord
	{
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public new string __390303800
		{
			get { return this.FileName; }
			set { this.FileName = value; }
		}

		[Column(Name="[MediaUri]", DbType="NVarChar(150) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1393520307
		{
			get { return this.MediaUri; }
			set { this.MediaUri = value; }
		}

		[Column(Name="[MediaCopyright]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __147452562
		{
			get { return this.MediaCopyright; }
			set { this.MediaCopyright = value; }
		}

		[Column(Name="[MediaDescription]", DbType="NVarChar(1500) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _1679200658
		{
			get { return this.MediaDescription; }
			set { this.MediaDescription = value; }
		}

		[Column(Name="[MediaRating]", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<double> __592675569
		{
			get { return this.MediaRating; }
			set { this.MediaRating = value; }
		}
	}

	/// <summary>
	/// An image's Exif data (FileSys.FileImageExif, FileRecord20) under the property names the camera filter gives
	/// its columns (each the FileImageExif field mapped to that column), with its file entry.
	/// </summary>
	[Table(Name="FileSys.[FileImageExif]")]
	public partial class ItemRecord : FileRecord20
	{
		private bool isPinned;
		public bool IsPinned
		{
			get { return this.isPinned; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.isPinned, value))
				{
					this.NotifyPropertyChanging();
					this.isPinned = value;
					this.NotifyPropertyChanged("IsPinned");
				}
			}
		}

		public string __390303800
		{
			get { return this.FileId; }
			set { this.FileId = value; }
		}

		public string __1907284182
		{
			get { return this.ImageTitle; }
			set { this.ImageTitle = value; }
		}

		public string __1572714342
		{
			get { return this.ImageSubject; }
			set { this.ImageSubject = value; }
		}

		public string _1335598681
		{
			get { return this.ImageTakenOn; }
			set { this.ImageTakenOn = value; }
		}

		public string _1356778624
		{
			get { return this.ImageUri; }
			set { this.ImageUri = value; }
		}

		public string _2040888423
		{
			get { return this.ImageAuthor; }
			set { this.ImageAuthor = value; }
		}

		public string __918808099
		{
			get { return this.ImageComments; }
			set { this.ImageComments = value; }
		}

		public string _1473782113
		{
			get { return this.ImageCopyright; }
			set { this.ImageCopyright = value; }
		}

		public string _1382514936
		{
			get { return this.ImageKeywords; }
			set { this.ImageKeywords = value; }
		}

		public string _1764067788
		{
			get { return this.ImageCaption; }
			set { this.ImageCaption = value; }
		}

		private FileEntry8 folderNode;
		public FileEntry8 FolderNode
		{
			get { return this.folderNode; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<FileEntry8>.Default.Equals(this.folderNode, value))
				{
					this.NotifyPropertyChanging();
					this.folderNode = value;
					this.NotifyPropertyChanged("FolderNode");
				}
			}
		}
	}

	/// <summary>
	/// An access domain row (FileRecord9) in the form the current views read: the base of AccessSecurityDomain.
	/// Its pin flag is RecordBase's IsPinned.
	/// </summary>
	public abstract partial class DocumentItem : FileRecord9
	{
	}

	/// <summary>
	/// An access domain row (FileRecord9) in the form the legacy views read: the base of AccessSecurityDomain2.
	/// </summary>
	public abstract partial class EntryRecord : FileRecord9
	{
	}

	/// <summary>
	/// An entry category as the note list (FileOwner) shows it, with its parent, child categories and folder
	/// entries and the reload flags of those sets.
	/// </summary>
	public partial class CategoryRecord : FileOwner
	{
		private CategoryRecord parent;
		public CategoryRecord Parent
		{
			get { return this.parent; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<CategoryRecord>.Default.Equals(this.parent, value))
				{
					this.RaisePropertyChanging();
					this.parent = value;
					this.RaisePropertyChanged("Parent");
				}
			}
		}

		private EntitySet<CategoryRecord> entries;
		public EntitySet<CategoryRecord> Entries
		{
			get
			{
				if (this.entries == null)
				{
					this.entries = new EntitySet<CategoryRecord>();
				}
				return this.entries;
			}
			set
			{
				if (this.entries != value)
				{
					this.RaisePropertyChanging();
					this.entries = value;
					this.RaisePropertyChanged("Entries");
				}
			}
		}

		private bool reloadEntries;
		public bool ReloadEntries
		{
			get { return this.reloadEntries; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.reloadEntries, value))
				{
					this.RaisePropertyChanging();
					this.reloadEntries = value;
					this.RaisePropertyChanged("ReloadEntries");
				}
			}
		}

		private EntitySet<FolderEntry2> folderEntries;
		public EntitySet<FolderEntry2> FolderEntries
		{
			get
			{
				if (this.folderEntries == null)
				{
					this.folderEntries = new EntitySet<FolderEntry2>();
				}
				return this.folderEntries;
			}
			set
			{
				if (this.folderEntries != value)
				{
					this.RaisePropertyChanging();
					this.folderEntries = value;
					this.RaisePropertyChanged("FolderEntries");
				}
			}
		}

		private bool reloadFolderEntries;
		public bool ReloadFolderEntries
		{
			get { return this.reloadFolderEntries; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.reloadFolderEntries, value))
				{
					this.RaisePropertyChanging();
					this.reloadFolderEntries = value;
					this.RaisePropertyChanged("ReloadFolderEntries");
				}
			}
		}
	}

	/// <summary>
	/// The legacy form of CategoryRecord, with the load flags of its sets.
	/// </summary>
	public partial class CategoryLegacyRecord : FileOwner
	{
		private CategoryLegacyRecord parent;
		public CategoryLegacyRecord Parent
		{
			get { return this.parent; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<CategoryLegacyRecord>.Default.Equals(this.parent, value))
				{
					this.RaisePropertyChanging();
					this.parent = value;
					this.RaisePropertyChanged("Parent");
				}
			}
		}

		private EntitySet<CategoryLegacyRecord> entries;
		public EntitySet<CategoryLegacyRecord> Entries
		{
			get
			{
				if (this.entries == null)
				{
					this.entries = new EntitySet<CategoryLegacyRecord>();
				}
				return this.entries;
			}
			set
			{
				if (this.entries != value)
				{
					this.RaisePropertyChanging();
					this.entries = value;
					this.RaisePropertyChanged("Entries");
				}
			}
		}

		private bool entriesLoaded;
		public bool EntriesLoaded
		{
			get { return this.entriesLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.entriesLoaded, value))
				{
					this.RaisePropertyChanging();
					this.entriesLoaded = value;
					this.RaisePropertyChanged("EntriesLoaded");
				}
			}
		}

		private EntitySet<FolderEntry> folderEntries;
		public EntitySet<FolderEntry> FolderEntries
		{
			get
			{
				if (this.folderEntries == null)
				{
					this.folderEntries = new EntitySet<FolderEntry>();
				}
				return this.folderEntries;
			}
			set
			{
				if (this.folderEntries != value)
				{
					this.RaisePropertyChanging();
					this.folderEntries = value;
					this.RaisePropertyChanged("FolderEntries");
				}
			}
		}

		private bool folderEntriesLoaded;
		public bool FolderEntriesLoaded
		{
			get { return this.folderEntriesLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.folderEntriesLoaded, value))
				{
					this.RaisePropertyChanging();
					this.folderEntriesLoaded = value;
					this.RaisePropertyChanged("FolderEntriesLoaded");
				}
			}
		}
	}
}
