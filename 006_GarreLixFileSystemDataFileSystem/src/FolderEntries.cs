namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data.Linq;
	using System.Linq;

	// The access and folder records as the UI layer (005) names them. The UI reads each table through two
	// names: one for the [Table]-mapped record (its sets carry a loaded flag, cleared to load again) while
	// the sync view is not initialized, one for the DataContract twin (its sets carry a stale flag, set to
	// load again) once it is. Each name derives from the record it reads; a hidden member name is the
	// column that the filters' FieldDescriptor2 gives it.

	/// <summary>
	/// An access security record (DocumentRecord, [AccessSecurity]): its accessor, container, global
	/// identity and security system, its domains, their groups, its folder-entry accesses and their
	/// entries, in that order as the folder view reads them.
	/// </summary>
	public partial class FileItem2 : DocumentRecord
	{
		/// <summary>Set by the folder view while it holds an unsaved KeyData value.</summary>
		public bool IsBinaryDirty = false;

		/// <summary>Set by the folder view while it holds an unsaved SessionState value.</summary>
		public bool IsReferenceDirty = false;

		// The access identity and global identity rows the folder view found for the record (005 hands it the
		// identity views' rows, AccessIdentityRecordSecondary and GroupInfo, as it hands them to ShellRow); no
		// association of this row takes that form, so they are kept on the record.
		private AccessIdentity domains;
		private GlobalIdentity2 folder;
		public AccessIdentity Domains { get { return this.domains; } set { if (this.domains != value) { this.SendPropertyChanging(); this.domains = value; this.SendPropertyChanged("Domains"); } } }
		public FolderEntry2 Parent { get { return this.Container; } set { this.Container = value; } }
		public GlobalIdentity2 Folder { get { return this.folder; } set { if (this.folder != value) { this.SendPropertyChanging(); this.folder = value; this.SendPropertyChanged("Folder"); } } }
		public new SecuritySystem Category { get { return this.SystemParent; } set { this.SystemParent = value; } }
		public EntitySet<AccessSecurityDomain> DomainItems { get { return this.Entries; } }
		public bool DomainItemsLoaded { get { return this.entriesLoaded; } set { this.entriesLoaded = value; } }
		public EntitySet<SecurityDomain> SecDomainItems { get { return this.SharedEntries; } }
		public bool SecDomainItemsStale { get { return this.isPendingEntries; } set { this.isPendingEntries = value; } }
		public EntitySet<LockRecord> FolderEntryItems { get { return this.OtherEntries; } set { this.OtherEntries = value; } }
		public bool FolderEntryItemsLoaded { get { return this.otherEntriesLoaded; } set { this.otherEntriesLoaded = value; } }
		public FolderEntry2[] CategoryItems { get { return this.Containers; } }
		public bool CategoryItemsStale { get { return this.isOtherEntriesAllowed; } set { this.isOtherEntriesAllowed = value; } }

		/// <summary>The accessor link.</summary>
		public Accessor _679058750 { get { return this.SystemRecordRef; } set { this.SystemRecordRef = value; } }

		/// <summary>The global identity link.</summary>
		public GlobalIdentity _1919860472 { get { return this.GlobalRecordRef; } set { this.GlobalRecordRef = value; } }

		/// <summary>The container (folder entry) link.</summary>
		public FolderEntry2 _1300151266 { get { return this.Container; } set { this.Container = value; } }

		/// <summary>AccessID.</summary>
		public string _1903819935 { get { return this.RecordId; } set { this.RecordId = value; } }

		/// <summary>ControlType.</summary>
		public string _1400332094 { get { return this.Title; } set { this.Title = value; } }

		/// <summary>IsDataRecovered.</summary>
		public bool __538537694 { get { return this.IsActive; } set { this.IsActive = value; } }

		/// <summary>TokenName.</summary>
		public string __1804580148 { get { return base.Category; } set { base.Category = value; } }

		/// <summary>SessionState.</summary>
		public string _1578177539 { get { return this.Reference; } set { this.Reference = value; } }

		/// <summary>UserNote.</summary>
		public string __429632376 { get { return this.Version; } set { this.Version = value; } }
	}

	/// <summary>The DataContract twin of FileItem2 (AccessSecurityRecord).</summary>
	public partial class FolderItem2 : AccessSecurityRecord
	{
		/// <summary>Set by the folder view while it holds an unsaved KeyData value.</summary>
		public bool IsBinaryDirty = false;

		/// <summary>Set by the folder view while it holds an unsaved SessionState value.</summary>
		public bool IsReferenceDirty = false;

		public AccessIdentity Domains { get { return this.Container; } set { this.Container = value; } }
		public FolderEntry Parent { get { return base.Folder; } set { base.Folder = value; } }
		public new GlobalIdentity2 Folder { get { return this.Accessor; } set { this.Accessor = value; } }
		// The category row the folder view found for the record once the hub is initialized (005 hands it a
		// CategoryRecord, which the session link does not take); kept on the record.
		private CategoryRecord category;
		public new CategoryRecord Category { get { return this.category; } set { if (this.category != value) { this.category = value; this.OnPropertyChanged("Category"); } } }
		public EntitySet<AccessSecurityDomain2> DomainItems { get { return this.AccessSecurityDomains; } set { this.AccessSecurityDomains = value; } }
		public bool DomainItemsStale { get { return this.AccessSecurityDomainsStale; } set { this.AccessSecurityDomainsStale = value; } }
		public List<SecurityDomain2> SecDomainItems { get { return this.Subjects; } set { this.Subjects = value; } }
		public bool SecDomainItemsStale { get { return this.isPendingSubjects; } set { this.isPendingSubjects = value; } }
		public EntitySet<FolderEntryAccess> FolderEntryItems { get { return this.FolderEntryAccesses; } set { this.FolderEntryAccesses = value; } }
		public bool FolderEntryItemsStale { get { return this.FolderEntryAccessesStale; } set { this.FolderEntryAccessesStale = value; } }
		public FolderEntry[] CategoryItems { get { return this.Folders; } set { this.Folders = value; } }
		public bool CategoryItemsStale { get { return this.isPendingFolders; } set { this.isPendingFolders = value; } }

		/// <summary>The accessor link.</summary>
		public AccessIdentity _679058750 { get { return this.Container; } set { this.Container = value; } }

		/// <summary>The global identity link.</summary>
		public GlobalIdentity2 _1919860472 { get { return this.Accessor; } set { this.Accessor = value; } }

		/// <summary>The container (folder entry) link.</summary>
		public FolderEntry _1300151266 { get { return base.Folder; } set { base.Folder = value; } }

		/// <summary>AccessID.</summary>
		public string _1903819935 { get { return this.RecordId; } set { this.RecordId = value; } }

		/// <summary>ControlType.</summary>
		public string _1400332094 { get { return this.Title; } set { this.Title = value; } }

		/// <summary>IsDataRecovered.</summary>
		public bool __538537694 { get { return this.IsActive; } set { this.IsActive = value; } }

		/// <summary>TokenName.</summary>
		public string __1804580148 { get { return base.Category; } set { base.Category = value; } }

		/// <summary>SessionState.</summary>
		public string _1578177539 { get { return this.Reference; } set { this.Reference = value; } }

		/// <summary>UserNote.</summary>
		public string __429632376 { get { return this.Version; } set { this.Version = value; } }
	}

	/// <summary>
	/// A security domain (SecurityDomain, [SecurityDomain]): its parent domain, its storage, its account
	/// domains, their accounts, its access security domains, their groups and its child domains.
	/// </summary>
	public partial class FolderEntry3 : SecurityDomain
	{
		/// <summary>Set while the domain list shows the domain through its filter.</summary>
		public bool IsFilterActive = false;

		public new SecurityDomain Parent { get { return this.ParentSecurityDomain; } set { this.ParentSecurityDomain = value; } }
		public SecurityStorage2 Next { get { return this.ParentRecord; } set { this.ParentRecord = value; } }
		public EntitySet<AccessAccountDomain2> AccountDomains { get { return this.AccessAccounts; } set { this.AccessAccounts = value; } }
		public bool IsAccountDomainsLoaded { get { return this.accessAccountsLoaded; } set { this.accessAccountsLoaded = value; } }
		public AccessAccount2[] AccountDomainItems { get { return this.Accounts; } }
		public bool RefreshAccountDomainItems { get { return this.AccountsDirty; } set { this.AccountsDirty = value; } }
		public EntitySet<AccessAccountDomain2> ExtAccountDomains { get { return this.ExtAccessAccounts; } set { this.ExtAccessAccounts = value; } }
		public bool IsExtAccountDomainsLoaded { get { return this.extAccessAccountsLoaded; } set { this.extAccessAccountsLoaded = value; } }
		public EntitySet<AccessSecurityDomain> AccessSecurityDomains { get { return this.AccessDomains; } set { this.AccessDomains = value; } }
		public bool IsAccessSecurityDomainsLoaded { get { return this.accessDomainsLoaded; } set { this.accessDomainsLoaded = value; } }
		public FileItem2[] RoleDomains { get { return this.Groups == null ? null : this.Groups.OfType<FileItem2>().ToArray(); } }
		public bool RefreshRoleDomains { get { return this.GroupsDirty; } set { this.GroupsDirty = value; } }
		public EntitySet<AccessSecurityDomain> ExtSecurityDomains { get { return this.ExtAccessDomains; } set { this.ExtAccessDomains = value; } }
		public bool IsExtSecurityDomainsLoaded { get { return this.extAccessDomainsLoaded; } set { this.extAccessDomainsLoaded = value; } }
		public EntitySet<SecurityDomain> SecurityDomains { get { return this.DomainChildren; } set { this.DomainChildren = value; } }
		public bool IsSecurityDomainsLoaded { get { return this.domainChildrenLoaded; } set { this.domainChildrenLoaded = value; } }

		/// <summary>The parent domain (UpperRef).</summary>
		public SecurityDomain _1243042837 { get { return this.ParentSecurityDomain; } set { this.ParentSecurityDomain = value; } }

		/// <summary>The storage (SecurityStorageRef).</summary>
		public SecurityStorage2 _219928317 { get { return this.ParentRecord; } set { this.ParentRecord = value; } }
	}

	/// <summary>The DataContract twin of FolderEntry3 (SecurityDomain2).</summary>
	public partial class FileEntry16 : SecurityDomain2
	{
		/// <summary>Set while the domain list shows the domain through its filter.</summary>
		public bool IsFilterActive = false;

		public new SecurityDomain2 Parent { get { return this.ParentSecurityDomain; } set { this.ParentSecurityDomain = value; } }
		/// <summary>
		/// The storage the domain belongs to: a SecurityStorage row (its ParentRecord) or the storage list's row
		/// (RecordEntry), as the domain list links it.
		/// </summary>
		public FileEntry17 Next
		{
			get { return this.ParentRecord != null ? (FileEntry17)this.ParentRecord : this.nextEntry; }
			set { this.ParentRecord = value as SecurityStorage; this.nextEntry = value as RecordEntry; }
		}
		private RecordEntry nextEntry;
		public EntitySet<AccessAccountDomain> AccountDomains { get { return this.AccessAccounts; } set { this.AccessAccounts = value; } }
		public bool RefreshAccountDomains { get { return this.AccessAccountsStale; } set { this.AccessAccountsStale = value; } }
		public AccessAccount[] AccountDomainItems { get { return this.Accounts; } set { this.Accounts = value; } }
		public bool RefreshAccountDomainItems { get { return this.AccountsDirty; } set { this.AccountsDirty = value; } }
		public EntitySet<AccessAccountDomain> ExtAccountDomains { get { return this.ExtAccessAccounts; } set { this.ExtAccessAccounts = value; } }
		public bool RefreshExtAccountDomains { get { return this.ExtAccessAccountsStale; } set { this.ExtAccessAccountsStale = value; } }
		public EntitySet<AccessSecurityDomain2> AccessSecurityDomains { get { return this.AccessDomains; } set { this.AccessDomains = value; } }
		public bool RefreshAccessSecurityDomains { get { return this.AccessDomainsStale; } set { this.AccessDomainsStale = value; } }
		public FolderItem2[] RoleDomains { get { return this.Groups == null ? null : this.Groups.OfType<FolderItem2>().ToArray(); } set { this.Groups = value; } }
		public bool RefreshRoleDomains { get { return this.GroupsDirty; } set { this.GroupsDirty = value; } }
		public EntitySet<AccessSecurityDomain2> ExtSecurityDomains { get { return this.ExtAccessDomains; } set { this.ExtAccessDomains = value; } }
		public bool RefreshExtSecurityDomains { get { return this.ExtAccessDomainsStale; } set { this.ExtAccessDomainsStale = value; } }
		public EntitySet<SecurityDomain2> SecurityDomains { get { return this.DomainChildren; } set { this.DomainChildren = value; } }
		public bool RefreshSecurityDomains { get { return this.DomainChildrenStale; } set { this.DomainChildrenStale = value; } }

		/// <summary>The parent domain (UpperRef).</summary>
		public SecurityDomain2 _1243042837 { get { return this.ParentSecurityDomain; } set { this.ParentSecurityDomain = value; } }

		/// <summary>The storage (SecurityStorageRef).</summary>
		public SecurityStorage _219928317 { get { return this.ParentRecord; } set { this.ParentRecord = value; } }
	}

	/// <summary>A security storage log entry (SecurityStorageLog, in the form its storage's log set holds it).</summary>
	public partial class FolderRecord3 : SecurityStorageLog2
	{
		/// <summary>LogID.</summary>
		public string _2081337549 { get { return this.EntryId; } set { this.EntryId = value; } }

		/// <summary>LogDateTime.</summary>
		public DateTime _773579376 { get { return this.LastModified; } set { this.LastModified = value; } }

		/// <summary>LogLevel.</summary>
		public string _1967059228 { get { return this.Description; } set { this.Description = value; } }

		/// <summary>LogMsg.</summary>
		public string __1971752838 { get { return this.Notes; } set { this.Notes = value; } }
	}

	/// <summary>A file system root (FolderRoot2).</summary>
	public partial class FolderRecord2 : FolderRoot2
	{
		/// <summary>RootID.</summary>
		public string _2038906551 { get { return this.EntryId; } set { this.EntryId = value; } }

		/// <summary>AvailableSpace.</summary>
		public long _430396452 { get { return this.Size; } set { this.Size = value; } }

		/// <summary>FreeSpace.</summary>
		public long __136334446 { get { return this.Length; } set { this.Length = value; } }

		/// <summary>PathSeparator.</summary>
		public string _337662738 { get { return this.FileName; } set { this.FileName = value; } }

		/// <summary>RootFormat.</summary>
		public string _45053195 { get { return this.FilePath; } set { this.FilePath = value; } }

		/// <summary>RootIsReady.</summary>
		public bool _420817314 { get { return this.IsEncrypted; } set { this.IsEncrypted = value; } }

		/// <summary>RootName.</summary>
		public string __1554702445 { get { return this.MimeType; } set { this.MimeType = value; } }

		/// <summary>RootSize.</summary>
		public long _1093615574 { get { return this.Version; } set { this.Version = value; } }

		/// <summary>RootType.</summary>
		public string _766767337 { get { return this.Checksum; } set { this.Checksum = value; } }

		/// <summary>RootLabel.</summary>
		public string __298866115 { get { return this.Description; } set { this.Description = value; } }

		/// <summary>RootPath.</summary>
		public string _1058252998 { get { return this.Signature; } set { this.Signature = value; } }

		/// <summary>The remote site the root lies on (RemoteSiteRef).</summary>
		public RemoteSite __421688089 { get { return this.Site; } set { this.Site = value; } }
	}

	/// <summary>
	/// An access account (AccessAccount2, [AccessAccount]), as a folder entry account's parent and as the
	/// account filters read it.
	/// </summary>
	public partial class FolderNode : AccessAccount2
	{
		/// <summary>AccountID.</summary>
		public string __167441585 { get { return this.AccountID; } set { this.AccountID = value; } }

		/// <summary>IsDataRecovered.</summary>
		public bool __538537694 { get { return this.IsDataRecovered; } set { this.IsDataRecovered = value; } }

		/// <summary>AccountName.</summary>
		public string __841572702 { get { return this.AccountName; } set { this.AccountName = value; } }

		/// <summary>AccountNote.</summary>
		public string __1494479457 { get { return this.AccountNote; } set { this.AccountNote = value; } }

		/// <summary>AccountQuota.</summary>
		public Nullable<long> _1828660823 { get { return this.AccountQuota; } set { this.AccountQuota = value; } }

		/// <summary>IsLoggedIn.</summary>
		public Nullable<bool> __1722053398 { get { return this.IsLoggedIn; } set { this.IsLoggedIn = value; } }

		/// <summary>NameOfUser.</summary>
		public string _1002456835 { get { return this.NameOfUser; } set { this.NameOfUser = value; } }

		/// <summary>PwdString.</summary>
		public string __1687683897 { get { return this.PwdString; } set { this.PwdString = value; } }
	}

	/// <summary>
	/// A folder entry's account (FolderEntryAccount2, [FolderEntryAccount]): its account and its folder link,
	/// on the FileRecord17 row (its key and base path under their hidden names) that 005's account queries take.
	/// </summary>
	public partial class LegacyFolderRecord : FileRecord17
	{
		public AccessAccount2 Parent { get { return this.EntryRef; } set { this.EntryRef = value; } }
		public NoteRecord PageRoot { get { return this.ParentFolderRef; } set { this.ParentFolderRef = value; } }
	}

	/// <summary>The twin of LegacyFolderRecord that the views take once the hub is initialized: a FileRecord17 row
	/// (its key and base path under their hidden names come from there) with the parent and folder link of
	/// the other forms (FileNode, the parent row of the synchronized mode, and FolderLink) that those views hand it.
	/// No column holds the two links.</summary>
	public partial class FileEntry11 : FileRecord17
	{
		private FileNode parent;
		private FolderLink pageRoot;

		public FileNode Parent { get { return this.parent; } set { if (this.parent != value) { this.RaisePropertyChanging(); this.parent = value; this.RaisePropertyChanged("Parent"); } } }
		public FolderLink PageRoot { get { return this.pageRoot; } set { if (this.pageRoot != value) { this.RaisePropertyChanging(); this.pageRoot = value; this.RaisePropertyChanged("PageRoot"); } } }
	}

	/// <summary>
	/// A folder link (NoteRecord, [FolderLink]): its folder entry, its folder, its entry accounts and the
	/// accounts they lead to, built as FolderLink builds its Links.
	/// </summary>
	public partial class FileSortOption : NoteRecord
	{
		private List<AccessAccount2> accounts = null;

		/// <summary>Cleared by the link view to have the entry accounts read again.</summary>
		public bool __418787038 = false;

		/// <summary>Set to have the accounts built again on the next read.</summary>
		public bool __683777774 = false;

		/// <summary>The folder entry link.</summary>
		public FolderEntry2 _1300151266 { get { return this.OwnerEntry; } set { this.OwnerEntry = value; } }

		/// <summary>The folder link.</summary>
		public Folder2 _232470418 { get { return this.ParentFolder2; } set { this.ParentFolder2 = value; } }

		/// <summary>LinkID.</summary>
		public string _1154551507 { get { return this.LinkId; } set { this.LinkId = value; } }

		/// <summary>The link's entry accounts.</summary>
		public EntitySet<LegacyFolderRecord> __671906469 { get { return NumberedRows.Of<FolderEntryAccount2, LegacyFolderRecord>(this.EntryLinks); } set { if (value == null) this.EntryLinks = null; else this.EntryLinks.Assign(value); } }

		/// <summary>
		/// The accounts of the link's entry accounts, deleted ones and ones without an account left out.
		/// </summary>
		public List<AccessAccount2> _488660640
		{
			get
			{
				if (this.accounts == null || this.__683777774)
				{
					this.accounts = new List<AccessAccount2>();
					foreach (FolderEntryAccount2 child in this.EntryLinks)
					{
						if (child.EntryRef != null && !child.IsDeleted)
							this.accounts.Add(child.EntryRef);
					}
					this.__683777774 = false;
				}
				return this.accounts;
			}
			set
			{
				if (value == null)
					this.accounts = null;
			}
		}
	}

	/// <summary>The DataContract twin of FileSortOption (FolderLink).</summary>
	public partial class FileFilterOption : FolderLink
	{
		/// <summary>The folder entry link.</summary>
		public FolderEntry _1300151266 { get { return this.Entry; } set { this.Entry = value; } }

		/// <summary>The folder link.</summary>
		public Folder _232470418 { get { return this.Folder; } set { this.Folder = value; } }

		/// <summary>LinkID.</summary>
		public string _1154551507 { get { return this.LinkId; } set { this.LinkId = value; } }

		public bool _480706126 { get { return this.EntriesStale; } set { this.EntriesStale = value; } }
		public List<AccessAccount> _488660640 { get { return this.Links; } set { this.Links = value; } }
		public bool __683777774 { get { return this.LinksDirty; } set { this.LinksDirty = value; } }
	}

	/// <summary>
	/// An access account as the account lists query it: its AccountID, AccountName, AccountQuota,
	/// IsLoggedIn, NameOfUser and IsDataRecovered under the names the lists sort and filter by. Both account records
	/// (AccessAccount2, the [Table] row, and AccessAccount, its DataContract twin) derive from it, since
	/// one account view pages either.
	/// </summary>
	public abstract partial class FileEntity2 : AccessAccountBase
	{
		/// <summary>AccountID.</summary>
		public string __167441585 { get { return this.AccountID; } set { this.AccountID = value; } }

		/// <summary>AccountName.</summary>
		public string __841572702 { get { return this.AccountName; } set { this.AccountName = value; } }

		/// <summary>AccountQuota.</summary>
		public Nullable<long> _1828660823 { get { return this.AccountQuota; } set { this.AccountQuota = value; } }

		/// <summary>IsLoggedIn.</summary>
		public Nullable<bool> __1722053398 { get { return this.IsLoggedIn; } set { this.IsLoggedIn = value; } }

		/// <summary>NameOfUser.</summary>
		public string _1002456835 { get { return this.NameOfUser; } set { this.NameOfUser = value; } }

		/// <summary>IsDataRecovered.</summary>
		public bool __538537694 { get { return this.IsDataRecovered; } set { this.IsDataRecovered = value; } }
	}

	/// <summary>
	/// A security storage (StoreBase: SecurityStorage and SecurityStorage2, both FileEntry17). Its storage view
	/// model reads its sixteen columns in table
	/// order under these names: Key = StoreID, Description = AccntSysID, Path = ApplCntxtID,
	/// IsVisible = AllocationFailed, IsReadOnly = IsStoreActive, IsSecure = IsUpdatePending,
	/// Domain = StoreEntry, PrimaryName = StoreEntryDisplay, Category = StoreEntryKind,
	/// Scope = StoreEntryKindDispl, SecondaryName = StoreName, IsAllowed = IsDefaultStore,
	/// IsDenied = IsStoreAvailable, Source = StorePath, Target = StoreRoot, Note = TempFilePath.
	/// </summary>
	public abstract partial class StoreBase : FileEntry17
	{
		public string Key { get { return this.StoreId; } set { this.StoreId = value; } }
		public string Description { get { return this.AccountSystemId; } set { this.AccountSystemId = value; } }
		public string Path { get { return this.ApplicationContextId; } set { this.ApplicationContextId = value; } }
		public bool IsVisible { get { return this.AllocationFailed; } set { this.AllocationFailed = value; } }
		public bool IsReadOnly { get { return this.IsStoreActive; } set { this.IsStoreActive = value; } }
		public bool IsSecure { get { return this.IsUpdatePending; } set { this.IsUpdatePending = value; } }
		public string Domain { get { return this.StoreEntry; } set { this.StoreEntry = value; } }
		public string PrimaryName { get { return this.StoreEntryDisplay; } set { this.StoreEntryDisplay = value; } }
		public string Category { get { return this.StoreEntryKind; } set { this.StoreEntryKind = value; } }
		public string Scope { get { return this.StoreEntryKindDisplay; } set { this.StoreEntryKindDisplay = value; } }
		public string SecondaryName { get { return this.StoreName; } set { this.StoreName = value; } }
		public Nullable<bool> IsAllowed { get { return this.IsDefaultStore; } set { this.IsDefaultStore = value; } }
		public Nullable<bool> IsDenied { get { return this.IsStoreAvailable; } set { this.IsStoreAvailable = value; } }
		public string Source { get { return this.StorePath; } set { this.StorePath = value; } }
		public string Target { get { return this.StoreRoot; } set { this.StoreRoot = value; } }
		public string Note { get { return this.TempFilePath; } set { this.TempFilePath = value; } }
	}

	/// <summary>
	/// A backup store (FileBackupStore2) as the data providers (009) sync it into its backup domain:
	/// SourceId = StoreID, GroupId = DomainID, FolderId = FolderID, IsActive = IsStoreActive and
	/// RootPrefix = RootName (FileBackupStore2's StoreId, DomainId, StoreName, IsDefault, StoreKind).
	/// </summary>
	public partial class FolderItem : FileBackupStore2
	{
		public string SourceId { get { return this.StoreId; } set { this.StoreId = value; } }
		public string GroupId { get { return this.DomainId; } set { this.DomainId = value; } }
		public string FolderId { get { return this.StoreName; } set { this.StoreName = value; } }
		public bool IsActive { get { return this.IsDefault; } set { this.IsDefault = value; } }
		public string RootPrefix { get { return this.StoreKind; } set { this.StoreKind = value; } }
		public FileBackupDomain Group { get { return this.Store; } set { this.Store = value; } }

		/// <summary>The configuration node the store was read from (DataProviderExtends' primary node).</summary>
		public object CustomData { get; set; }
	}

	/// <summary>A folder entry (FolderEntry) as the folder catalogue lists it.</summary>
	public partial class FolderData : FolderEntry
	{
	}

	/// <summary>A note row (FileNote2) as the folder list's info rows get it: the common base of its two forms,
	/// DataRecord6 and CredentialEntry, which FileListView10 wraps through this type.</summary>
	public partial class FolderEntry4 : FileNote2
	{
	}

	/// <summary>A folder (Folder) as the data providers (009) and the UI layer's lists read it.</summary>
	public partial class FolderRecord : Folder
	{
	}

	/// <summary>
	/// An entry of the note list that the file view binds: its name, full path, description and label, and
	/// the key the context's note index holds it under. No table of FileSystemVShell.sql holds it; it is a
	/// TableRecord (name, description, label and the change events come from there), so the views can read
	/// its change flags through a RecordBase cast as on the other records.
	/// </summary>
	public partial class FileOwner : TableRecord
	{
		private string _FullPath;

		private string _NoteKey;

		public string FullPath
		{
			get { return this._FullPath; }
			set { this.SetValue(ref this._FullPath, value, "FullPath"); }
		}

		public string NoteKey
		{
			get { return this._NoteKey; }
			set { this.SetValue(ref this._NoteKey, value, "NoteKey"); }
		}
	}
}
