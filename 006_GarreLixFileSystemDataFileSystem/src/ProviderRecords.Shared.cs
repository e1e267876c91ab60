using System;
using System.Collections.Generic;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The records of the data providers (009): what they read from the account settings, the
	// security stores, the configuration, the annotations and the disk, and what their change
	// handlers write back, the ones that name records of other files of 006.

	/// <summary>
	/// A file of a folder record in the entry store. Its folder is one record under the names
	/// Folder, folder and Container; its id is FileId, id, NodeID and NodeId. A file is a
	/// LookupResult (and a NodeSelector): the application lookups cast DataContext.ResolveFile's file so.
	/// </summary>
	public partial class ChangeSourceContext : LookupResult, FileFields
	{
		public override string EntityKey { get { return FileId; } }
		private Folder folderRecord;
		private string nameValue, extensionValue;
		public Folder Folder { get { return folderRecord; } set { Set(ref folderRecord, value); } }
		public Folder folder { get { return Folder; } set { Folder = value; } }
		public Folder Container { get { return Folder; } set { Folder = value; } }
		public string id { get { return FileId; } set { FileId = value; } }
		public string NodeID { get { return FileId; } set { FileId = value; } }
		public string NodeId { get { return FileId; } set { FileId = value; } }
		public string Name { get { return nameValue; } set { Set(ref nameValue, value); } }
		public string NameBase { get { return Name; } set { Name = value; } }
		public string FileName { get { return Name; } set { Name = value; } }
		public string Extension { get { return extensionValue; } set { Set(ref extensionValue, value); } }
		public string FileExtension { get { return Extension; } set { Extension = value; } }
		public long Length { get { return Size ?? 0; } }
		public bool deleted { get { return IsDeleted; } set { IsDeleted = value; } }
		public new FileSystemBaseProvider DataProvider { get; set; }
		public string folder_id { get { return _folder_idField; } set { Set(ref _folder_idField, value); } }
		private string _folder_idField;
		public string FileKey { get { return fileKeyField; } set { Set(ref fileKeyField, value); } }
		private string fileKeyField;
		public string OwnerId { get { return ownerIdField; } set { Set(ref ownerIdField, value); } }
		private string ownerIdField;
		public string RootId { get { return rootIdField; } set { Set(ref rootIdField, value); } }
		private string rootIdField;
		public string CurrentContentType { get { return currentContentTypeField; } set { Set(ref currentContentTypeField, value); } }
		private string currentContentTypeField;
		public string _573245726 { get { return _573245726Field; } set { Set(ref _573245726Field, value); } }
		private string _573245726Field;
		public string __1301504490 { get { return __1301504490Field; } set { Set(ref __1301504490Field, value); } }
		private string __1301504490Field;
		public string __1325259344 { get { return __1325259344Field; } set { Set(ref __1325259344Field, value); } }
		private string __1325259344Field;
		public long? Size { get { return sizeField; } set { Set(ref sizeField, value); } }
		private long? sizeField;
		public bool? Exists { get { return existsField; } set { Set(ref existsField, value); } }
		private bool? existsField;
		public bool? IsArchive { get { return isArchiveField; } set { Set(ref isArchiveField, value); } }
		private bool? isArchiveField;
		public bool? IsCompressed { get { return isCompressedField; } set { Set(ref isCompressedField, value); } }
		private bool? isCompressedField;
		public bool? IsDevice { get { return isDeviceField; } set { Set(ref isDeviceField, value); } }
		private bool? isDeviceField;
		public bool? IsDirectory { get { return isDirectoryField; } set { Set(ref isDirectoryField, value); } }
		private bool? isDirectoryField;
		public bool? IsEncrypted { get { return isEncryptedField; } set { Set(ref isEncryptedField, value); } }
		private bool? isEncryptedField;
		public bool? IsHidden { get { return isHiddenField; } set { Set(ref isHiddenField, value); } }
		private bool? isHiddenField;
		public bool? IsNormal { get { return isNormalField; } set { Set(ref isNormalField, value); } }
		private bool? isNormalField;
		public bool? IsNotContentIndexed { get { return isNotContentIndexedField; } set { Set(ref isNotContentIndexedField, value); } }
		private bool? isNotContentIndexedField;
		public bool? IsOffline { get { return isOfflineField; } set { Set(ref isOfflineField, value); } }
		private bool? isOfflineField;
		public bool? IsReadOnly { get { return isReadOnlyField; } set { Set(ref isReadOnlyField, value); } }
		private bool? isReadOnlyField;
		public bool? IsReparsePoint { get { return isReparsePointField; } set { Set(ref isReparsePointField, value); } }
		private bool? isReparsePointField;
		public bool? IsSparseFile { get { return isSparseFileField; } set { Set(ref isSparseFileField, value); } }
		private bool? isSparseFileField;
		public bool? IsSystem { get { return isSystemField; } set { Set(ref isSystemField, value); } }
		private bool? isSystemField;
		public bool? IsTemporary { get { return isTemporaryField; } set { Set(ref isTemporaryField, value); } }
		private bool? isTemporaryField;
		public bool? IsUnchanged { get { return isUnchangedField; } set { Set(ref isUnchangedField, value); } }
		private bool? isUnchangedField;
		public bool? HasBackups { get { return hasBackupsField; } set { Set(ref hasBackupsField, value); } }
		private bool? hasBackupsField;
		public bool? exists { get { return _existsField; } set { Set(ref _existsField, value); } }
		private bool? _existsField;
		public DateTime? CreatedOn { get { return createdOnField; } set { Set(ref createdOnField, value); } }
		private DateTime? createdOnField;
		public DateTime? LastAccessedOn { get { return lastAccessedOnField; } set { Set(ref lastAccessedOnField, value); } }
		private DateTime? lastAccessedOnField;
		public DateTime? LastWrittenOn { get { return lastWrittenOnField; } set { Set(ref lastWrittenOnField, value); } }
		private DateTime? lastWrittenOnField;
		public bool FileText { get { return fileTextField; } set { Set(ref fileTextField, value); } }
		private bool fileTextField;
		public bool readOnly { get { return _readOnlyField; } set { Set(ref _readOnlyField, value); } }
		private bool _readOnlyField;
		public bool deviceIndependent { get { return _deviceIndependentField; } set { Set(ref _deviceIndependentField, value); } }
		private bool _deviceIndependentField;
		public object CustomData { get; set; }
	}

	/// <summary>
	/// A file of a disk folder (DirectoryItem) as FileSystemVShellProvider lists it: its folder under the names
	/// Folder and Container, its id and its folder's id.
	/// </summary>
	public class DirectoryFile : ChangeSourceContext
	{
		private DirectoryItem directory;
		public new DirectoryItem Folder { get { return directory; } set { Set(ref directory, value); } }
		public new DirectoryItem Container { get { return Folder; } set { Folder = value; } }
		public string FolderID { get { return folder_id; } set { folder_id = value; } }
	}

	/// <summary>
	/// A file entry that stands for an application: its name and version, and its path as the
	/// application lookups match it. Every file entry (ChangeSourceContext) derives from it.
	/// </summary>
	public abstract class NodeSelector : ProviderRecord
	{
		public string AppName { get { return appNameField; } set { Set(ref appNameField, value); } }
		private string appNameField;
		public string AppVersion { get { return appVersionField; } set { Set(ref appVersionField, value); } }
		private string appVersionField;
		public string path { get { return _pathField; } set { Set(ref _pathField, value); } }
		private string _pathField;
	}

	/// <summary>
	/// An application file with the applications and files registered for it. Every file entry
	/// (ChangeSourceContext) derives from it; the file's id is its FileId, Id and FileID.
	/// </summary>
	public abstract class LookupResult : NodeSelector
	{
		public ProviderBase DataProvider { get; set; }
		public string FileId { get { return fileIdValue; } set { Set(ref fileIdValue, value); } }
		private string fileIdValue;
		public string Id { get { return FileId; } set { FileId = value; } }
		public string FileID { get { return FileId; } set { FileId = value; } }
	}

	/// <summary>
	/// An application file with its sync items.
	/// </summary>
	public class ItemSourceContext : ChangeSourceContext
	{
		public new SyncProviderBase DataProvider { get; set; }
	}

	/// <summary>
	/// An application file with its share items.
	/// </summary>
	public class FolderNodeSelector : ChangeSourceContext
	{
		public new ShareSyncProviderBase DataProvider { get; set; }
	}

	/// <summary>
	/// A folder node selector shown as a share; it shares the folder selectors' provider.
	/// </summary>
	public class ShareNodeSelector : FolderNodeSelector
	{
	}

	/// <summary>
	/// An application file whose sets are filled as any file entry's.
	/// </summary>
	public class ItemNodeSelector : ChangeSourceContext
	{
	}

	/// <summary>
	/// An item node selector below another; it shares the item selectors' provider.
	/// </summary>
	public class SubItemNodeSelector : ItemNodeSelector
	{
	}

	/// <summary>
	/// An application file with its extension rules.
	/// </summary>
	public class FileNodeSelector : ChangeSourceContext
	{
		public new ZoneSyncProviderBase DataProvider { get; set; }
	}

	/// <summary>
	/// An audio file with the default applications found for it.
	/// </summary>
	public class AudioRequestContext : ChangeSourceContext
	{
		public new SyncProviderBase3 DataProvider { get; set; }
		public string FileExtension { get { return fileExtensionField; } set { Set(ref fileExtensionField, value); } }
		private string fileExtensionField;
	}

	/// <summary>
	/// A video file with the applications linked to it.
	/// </summary>
	public class VideoRequestContext : ChangeSourceContext
	{
		public new FolderProviderBase DataProvider { get; set; }
		public string FileExtension { get { return fileExtensionField; } set { Set(ref fileExtensionField, value); } }
		private string fileExtensionField;
	}

	/// <summary>
	/// A copy of a file found in a backup folder, keyed by node, file node, backup folder and the
	/// date text of the backup directory.
	/// </summary>
	public class BackupEntry : ProviderRecord
	{
		public override string EntityKey { get { return BackupId; } }
		public string BackupId { get; set; }
		public string NodeID { get; set; }
		public string FileNodeId { get; set; }
		public string BackupFolderId { get; set; }
		public string DisplayTime { get; set; }
		public ChangeSourceContext Node { get; set; }
		public ChangeSourceContext FileNode { get; set; }
		public FolderItem BackupFolder { get; set; }
		public DateTime BackupTime { get; set; }
		public bool IsModified { get; set; }
	}

	/// <summary>
	/// Links a file entry to a folder record that holds it.
	/// </summary>
	public class ChangeCategory : SourceRecordBase
	{
		public FolderRecord Folder { get; set; }
		public ChangeSourceContext SourceFile { get; set; }
		public override string EntityKey { get { return EntryId; } }
	}

	/// <summary>
	/// A revision of a file as the revision provider lists it.
	/// </summary>
	public class ChangeRecord : ProviderRecord
	{
		public override string EntityKey { get { return EntryId; } }
		public string EntryId { get; set; }
		public string NodeID { get; set; }
		public string Name { get; set; }
		public string TypeName { get; set; }
		public int FileType { get; set; }
		public long? Size { get; set; }
		public ChangeSourceContext Owner { get; set; }
		public bool IsModified { get; set; }
	}

	/// <summary>
	/// A note of a file entry or folder, read from the annotations document.
	/// </summary>
	public class NoteItem : ProviderRecord
	{
		public string NodeID { get; set; }
		public string AccountName { get; set; }
		public DomainEntity Account { get; set; }
		public ChangeSourceContext Owner { get; set; }
		public override string EntityKey { get { return NoteId ?? ID; } }
		public string NoteId { get; set; }
		public string ID { get; set; }
		public string AuthorID { get; set; }
		public string Title { get; set; }
		public string Content { get; set; }
		public string _1307441159 { get; set; }
		public DateTime CreatedTime { get; set; }
		public DateTime LastModified { get; set; }
		public DateTime __284759458 { get; set; }
		public object CustomData { get; set; }
		public bool IsModified { get; set; }
	}

	/// <summary>
	/// A checklist note read from the annotations document.
	/// </summary>
	public class ChecklistNoteBase : ChecklistNote
	{
		public FolderRecord Folder { get; set; }
		public DomainEntity Owner { get; set; }
		public override string EntityKey { get { return ID; } }
		public string ID { get; set; }
		public string AuthorID { get; set; }
		public string Title { get; set; }
		public string Content { get; set; }
		public string _1307441159 { get; set; }
		public DateTime CreatedTime { get; set; }
		public DateTime LastModified { get; set; }
		public DateTime __284759458 { get; set; }
		public object CustomData { get; set; }
	}

	/// <summary>
	/// Links a file to an application that opens it, with its priority among the file's
	/// applications.
	/// </summary>
	public class NoteTagLink : ProviderRecord
	{
		public override string EntityKey { get { return FileId + "|" + ApplicationId; } }
		public string FileId { get; set; }
		public string ApplicationId { get; set; }
		public ChangeSourceContext File { get; set; }
		public AppEntry Application { get; set; }
		public int Priority { get; set; }
		public bool IsDefault { get; set; }
	}

	/// <summary>
	/// An extension an application handles for an application file.
	/// </summary>
	public class FileExtensionRule : IZoneFields
	{
		public AppEntry Application { get; set; }
		public FileNodeSelector Selector { get; set; }
		public bool IsDefault { get; set; }
		public bool IsModified { get; set; }
		public double Weight { get; set; }
		public override string EntityKey { get { return NodeId + "|" + AppId; } }
	}

	/// <summary>
	/// An application of an application file's sync items.
	/// </summary>
	public class SyncItem : SyncItemState
	{
		public override string EntityKey { get { return NodeID + "|" + AppID; } }
		public AppEntry App { get; set; }
		public ItemSourceContext SourceNode { get; set; }
	}

	/// <summary>
	/// A local account of the machine (the current user's among them): the accessor the access
	/// tokens and accounts of the security stores belong to.
	/// </summary>
	public class DomainEntity : AccessRecord
	{
		public string AccessTypeId { get { return accessTypeIdField; } set { Set(ref accessTypeIdField, value); } }
		private string accessTypeIdField;
		public AccessTypeEntry AccessType { get { return accessTypeField; } set { Set(ref accessTypeField, value); } }
		private AccessTypeEntry accessTypeField;
		public override string EntityKey { get { return AccountId ?? PrincipalId; } }
		public AccessProviderBase DataProvider { get; set; }
		public string PrincipalId { get { return principalIdField; } set { Set(ref principalIdField, value); } }
		private string principalIdField;
		public string _accessTypeId { get { return _accessTypeIdField; } set { Set(ref _accessTypeIdField, value); } }
		private string _accessTypeIdField;
		public string _systemUsername { get { return _systemUsernameField; } set { Set(ref _systemUsernameField, value); } }
		private string _systemUsernameField;
		public string _username { get { return _usernameField; } set { Set(ref _usernameField, value); } }
		private string _usernameField;
		public AccessTypeEntry _accessType { get { return _accessTypeField; } set { Set(ref _accessTypeField, value); } }
		private AccessTypeEntry _accessTypeField;
		public bool? _isRegistered { get { return _isRegisteredField; } set { Set(ref _isRegisteredField, value); } }
		private bool? _isRegisteredField;
		public bool? _isMemberOfLocalAdministrators { get { return _isMemberOfLocalAdministratorsField; } set { Set(ref _isMemberOfLocalAdministratorsField, value); } }
		private bool? _isMemberOfLocalAdministratorsField;
		public bool? _isCurrentUserMemberOfAdministrators { get { return _isCurrentUserMemberOfAdministratorsField; } set { Set(ref _isCurrentUserMemberOfAdministratorsField, value); } }
		private bool? _isCurrentUserMemberOfAdministratorsField;
		public bool? IsAdministrator { get { return isAdministratorField; } set { Set(ref isAdministratorField, value); } }
		private bool? isAdministratorField;
		public bool? IsCurrentUser { get { return isCurrentUserField; } set { Set(ref isCurrentUserField, value); } }
		private bool? isCurrentUserField;
		public bool? IsElevated { get { return isElevatedField; } set { Set(ref isElevatedField, value); } }
		private bool? isElevatedField;
		public bool _isNew { get; set; }
		public bool _toBeSaved { get; set; }
		public bool _toBeRefreshed { get; set; }
		public object Data { get; set; }
	}

	/// <summary>
	/// An account's area in one security domain of a store: its encoded data and how it is encoded
	/// (Owner names the AccessLevel.EncodingType).
	/// </summary>
	public partial class AccountRecord : AccountEntry
	{
		public string AccountId { get { return accountIdField; } set { Set(ref accountIdField, value); } }
		private string accountIdField;
		public string DomainId { get { return domainIdField; } set { Set(ref domainIdField, value); } }
		private string domainIdField;
		public AccountEntity Account { get { return accountField; } set { Set(ref accountField, value); } }
		private AccountEntity accountField;
		public override string EntityKey { get { return Id; } }
		public string Id { get { return idField; } set { Set(ref idField, value); } }
		private string idField;
		public string ItemId { get { return itemIdField; } set { Set(ref itemIdField, value); } }
		private string itemIdField;
		/// <summary>How the area is encoded: the EncodingType that DataContext's reader stores in EncodingName.</summary>
		public string Owner { get { return EncodingName; } set { EncodingName = value; } }
		public string EncodingName { get { return encodingNameField; } set { Set(ref encodingNameField, value); } }
		private string encodingNameField;
		public string EncryptedData { get { return encryptedDataField; } set { Set(ref encryptedDataField, value); } }
		private string encryptedDataField;
		public bool IsAvailable { get { return isAvailableField; } set { Set(ref isAvailableField, value); } }
		private bool isAvailableField;
		public bool Visible { get { return visibleField; } set { Set(ref visibleField, value); } }
		private bool visibleField;
		public Domain Domain { get { return domainField; } set { Set(ref domainField, value); } }
		private Domain domainField;
		public object Data { get; set; }
	}

	/// <summary>
	/// An account of a remote site: its user name, password and note, kept encoded in its areas
	/// (AccountRecords) of the security stores.
	/// </summary>
	public class AccountEntity : ProviderRecord
	{
		public string __167441585 { get { return __167441585Field; } set { Set(ref __167441585Field, value); } }
		private string __167441585Field;
		public override string EntityKey { get { return Id; } }
		public SiteZoneProviderBase DataProvider { get; set; }
		public string Id { get { return idField; } set { Set(ref idField, value); } }
		private string idField;
		public string ItemId { get { return itemIdField; } set { Set(ref itemIdField, value); } }
		private string itemIdField;
		public string AccountId { get { return accountIdField; } set { Set(ref accountIdField, value); } }
		private string accountIdField;
		public string AccountKey { get { return accountKeyField; } set { Set(ref accountKeyField, value); } }
		private string accountKeyField;
		public string Name { get { return nameField; } set { Set(ref nameField, value); } }
		private string nameField;
		public string UserName { get { return userNameField; } set { Set(ref userNameField, value); } }
		private string userNameField;
		public string Password { get { return passwordField; } set { Set(ref passwordField, value); } }
		private string passwordField;
		public string Note { get { return noteField; } set { Set(ref noteField, value); } }
		private string noteField;
		public string OwnerId { get { return ownerIdField; } set { Set(ref ownerIdField, value); } }
		private string ownerIdField;
		public string ParentId { get { return parentIdField; } set { Set(ref parentIdField, value); } }
		private string parentIdField;
		public string RefId { get { return refIdField; } set { Set(ref refIdField, value); } }
		private string refIdField;
		public string _accountId { get { return _accountIdField; } set { Set(ref _accountIdField, value); } }
		private string _accountIdField;
		public string _1002456835 { get { return _1002456835Field; } set { Set(ref _1002456835Field, value); } }
		private string _1002456835Field;
		public string __841572702 { get { return __841572702Field; } set { Set(ref __841572702Field, value); } }
		private string __841572702Field;
		public string _createdBy { get { return _createdByField; } set { Set(ref _createdByField, value); } }
		private string _createdByField;
		public long? Quota { get { return quotaField; } set { Set(ref quotaField, value); } }
		private long? quotaField;
		public long? _globalUnitId { get { return _globalUnitIdField; } set { Set(ref _globalUnitIdField, value); } }
		private long? _globalUnitIdField;
		public bool? _isGlobal { get { return _isGlobalField; } set { Set(ref _isGlobalField, value); } }
		private bool? _isGlobalField;
		public bool IsAuthorized { get { return isAuthorizedField; } set { Set(ref isAuthorizedField, value); } }
		private bool isAuthorizedField;
		public DomainEntity Owner { get { return ownerField; } set { Set(ref ownerField, value); } }
		private DomainEntity ownerField;
		public DomainEntity _createdInDomain { get { return _createdInDomainField; } set { Set(ref _createdInDomainField, value); } }
		private DomainEntity _createdInDomainField;
		public ParentLookup Site { get { return siteField; } set { Set(ref siteField, value); } }
		private ParentLookup siteField;
		public ParentLookup Parent { get { return parentField; } set { Set(ref parentField, value); } }
		private ParentLookup parentField;
		public DomainEntity DomainEntry { get { return domainEntryField; } set { Set(ref domainEntryField, value); } }
		private DomainEntity domainEntryField;
		public ParentLookup _storeAccount { get { return _storeAccountField; } set { Set(ref _storeAccountField, value); } }
		private ParentLookup _storeAccountField;
		public bool _toBeRefreshed { get; set; }
		public object Data { get; set; }
		private EntitySet<AccountRecord> accountRecords = new EntitySet<AccountRecord>();
		private bool accountRecordsLoaded;
		public EntitySet<AccountRecord> AccountRecords { get { if (FirstRead(ref accountRecordsLoaded, DataProvider)) DataProvider.SyncAccountRefs(this, accountRecords, new List<AccountRecord>(), ref syncResult); return accountRecords; } }
		private EntitySet<Domain> domains = new EntitySet<Domain>();
		public EntitySet<Domain> Domains { get { return domains; } }
	}

	/// <summary>
	/// An access type of the security layer, with the stores, accounts and roles of its kind.
	/// </summary>
	public class AccessTypeEntry : AssociatedItem
	{
		public override string EntityKey { get { return id; } }
		public SecurityProviderBase DataProvider { get; set; }
		public string id { get { return _idField; } set { Set(ref _idField, value); } }
		private string _idField;
		public string accesstype { get { return _accesstypeField; } set { Set(ref _accesstypeField, value); } }
		private string _accesstypeField;
		public string AssociatedType { get { return associatedTypeField; } set { Set(ref associatedTypeField, value); } }
		private string associatedTypeField;
		public object Data { get; set; }
	}

	/// <summary>
	/// A security type; the access tokens of its kind are associated with it.
	/// </summary>
	public class ChangeAction : FileNodeBase
	{
		public override string EntityKey { get { return id; } }
		public AssociationProviderBase DataProvider { get; set; }
		public string id { get { return _idField; } set { Set(ref _idField, value); } }
		private string _idField;
		public string NodeId { get { return nodeIdField; } set { Set(ref nodeIdField, value); } }
		private string nodeIdField;
		public string securitytype { get { return _securitytypeField; } set { Set(ref _securitytypeField, value); } }
		private string _securitytypeField;
		public string ServiceType { get { return serviceTypeField; } set { Set(ref serviceTypeField, value); } }
		private string serviceTypeField;
	}

	/// <summary>
	/// A security domain of a store: its name, user, session timeout and key, nested in a parent
	/// domain or at the top of its store.
	/// </summary>
	public class Domain : ProviderRecord
	{
		public string OwnerNodeId { get { return ownerNodeIdField; } set { Set(ref ownerNodeIdField, value); } }
		private string ownerNodeIdField;
		public string ParentDomainId { get { return parentDomainIdField; } set { Set(ref parentDomainIdField, value); } }
		private string parentDomainIdField;
		public DataItem OwnerNode { get { return ownerNodeField; } set { Set(ref ownerNodeField, value); } }
		private DataItem ownerNodeField;
		public FolderRecord RootFolder { get { return rootFolderField; } set { Set(ref rootFolderField, value); } }
		private FolderRecord rootFolderField;
		public override string EntityKey { get { return Id; } }
		public object DataProvider { get; set; }
		public string Id { get { return idField; } set { Set(ref idField, value); } }
		private string idField;
		public string DomainId { get { return domainIdField; } set { Set(ref domainIdField, value); } }
		private string domainIdField;
		public string Name { get { return nameField; } set { Set(ref nameField, value); } }
		private string nameField;
		public string UserName { get { return userNameField; } set { Set(ref userNameField, value); } }
		private string userNameField;
		// _id is the domain's Id (ReadSecret sets Id; the chain reads a parent's _id).
		public string _id { get { return Id; } set { Id = value; } }
		public string _parentDomainId { get { return _parentDomainIdField; } set { Set(ref _parentDomainIdField, value); } }
		private string _parentDomainIdField;
		public string _storeId { get { return _storeIdField; } set { Set(ref _storeIdField, value); } }
		private string _storeIdField;
		public object Data { get { return dataField; } set { Set(ref dataField, value); } }
		private object dataField;
		public int? ExpiresAfter { get { return expiresAfterField; } set { Set(ref expiresAfterField, value); } }
		private int? expiresAfterField;
		public int? SessionTimeout { get { return sessionTimeoutField; } set { Set(ref sessionTimeoutField, value); } }
		private int? sessionTimeoutField;
		public bool InheritKey { get { return inheritKeyField; } set { Set(ref inheritKeyField, value); } }
		private bool inheritKeyField;
		public bool IsDefault { get { return isDefaultField; } set { Set(ref isDefaultField, value); } }
		private bool isDefaultField;
		public bool IsAuthorized { get { return isAuthorizedField; } set { Set(ref isAuthorizedField, value); } }
		private bool isAuthorizedField;
		public bool IsLinked { get { return isLinkedField; } set { Set(ref isLinkedField, value); } }
		private bool isLinkedField;
		public DateTime LastAccessTime { get { return lastAccessTimeField; } set { Set(ref lastAccessTimeField, value); } }
		private DateTime lastAccessTimeField;
		public Domain ParentDomain { get { return parentDomainField; } set { Set(ref parentDomainField, value); } }
		private Domain parentDomainField;
		public Domain Reference { get { return referenceField; } set { Set(ref referenceField, value); } }
		private Domain referenceField;
		public Domain _parentDomain { get { return _parentDomainField; } set { Set(ref _parentDomainField, value); } }
		private Domain _parentDomainField;
		public DataItem StoreItem { get { return storeItemField; } set { Set(ref storeItemField, value); } }
		private DataItem storeItemField;
		public DataItem StoreXml { get { return storeXmlField; } set { Set(ref storeXmlField, value); } }
		private DataItem storeXmlField;
		public DataItem _store { get { return _storeField; } set { Set(ref _storeField, value); } }
		private DataItem _storeField;
		public bool _toBeRefreshed { get; set; }
		private EntitySet<AccountEntity> accounts = new EntitySet<AccountEntity>();
		public EntitySet<AccountEntity> Accounts { get { return accounts; } }
		private EntitySet<Domain> subDomains = new EntitySet<Domain>();
		public EntitySet<Domain> SubDomains { get { return subDomains; } }
	}

	/// <summary>
	/// A virtual disk (vdisk) of a site domain, with the account it is reached through.
	/// </summary>
	public class DomainInfo : DirectoryProps
	{
		public string Id { get { return idField; } set { Set(ref idField, value); } }
		private string idField;
		public string AccountId { get { return accountIdField; } set { Set(ref accountIdField, value); } }
		private string accountIdField;
		public string BasePath { get { return basePathField; } set { Set(ref basePathField, value); } }
		private string basePathField;
		public string ContainerId { get { return containerIdField; } set { Set(ref containerIdField, value); } }
		private string containerIdField;
		public string EntryId { get { return entryIdField; } set { Set(ref entryIdField, value); } }
		private string entryIdField;
		public string OwnerId { get { return ownerIdField; } set { Set(ref ownerIdField, value); } }
		private string ownerIdField;
		public AccountEntity Account { get { return accountField; } set { Set(ref accountField, value); } }
		private AccountEntity accountField;
		public bool IsModified { get; set; }
		public override string EntityKey { get { return ItemId ?? _shareId; } }
		public string ItemId { get { return itemIdField; } set { Set(ref itemIdField, value); } }
		private string itemIdField;
		public string _462153490 { get { return _462153490Field; } set { Set(ref _462153490Field, value); } }
		private string _462153490Field;
		public string __167441585 { get { return __167441585Field; } set { Set(ref __167441585Field, value); } }
		private string __167441585Field;
		public string _accountId { get { return _accountIdField; } set { Set(ref _accountIdField, value); } }
		private string _accountIdField;
		public string _basePath { get { return _basePathField; } set { Set(ref _basePathField, value); } }
		private string _basePathField;
		public string _folderId { get { return _folderIdField; } set { Set(ref _folderIdField, value); } }
		private string _folderIdField;
		public string _shareId { get { return _shareIdField; } set { Set(ref _shareIdField, value); } }
		private string _shareIdField;
		public AccountEntity _586863989 { get { return _586863989Field; } set { Set(ref _586863989Field, value); } }
		private AccountEntity _586863989Field;
		public AccountEntity _account { get { return _accountField; } set { Set(ref _accountField, value); } }
		private AccountEntity _accountField;
		public AccountEntity GroupKey { get { return groupKeyField; } set { Set(ref groupKeyField, value); } }
		private AccountEntity groupKeyField;
		public ContainerEntry Container { get { return containerField; } set { Set(ref containerField, value); } }
		private ContainerEntry containerField;
		public ContainerEntry _container { get { return _containerField; } set { Set(ref _containerField, value); } }
		private ContainerEntry _containerField;
		public Domain Domain { get { return domainField; } set { Set(ref domainField, value); } }
		private Domain domainField;
		public DriveEntry Source { get { return sourceField; } set { Set(ref sourceField, value); } }
		private DriveEntry sourceField;
		public bool _isNew { get; set; }
		public bool _toBeSaved { get; set; }
		public bool _toBeRefreshed { get; set; }
		public object CustomData { get; set; }
	}

	/// <summary>
	/// An access of a folder: a role given to an access token on the folder.
	/// </summary>
	public class RefItem : IAccess
	{
		public override string EntityKey { get { return ID; } }
		public string ID { get { return iDField; } set { Set(ref iDField, value); } }
		private string iDField;
		public string OwnerId { get { return ownerIdField; } set { Set(ref ownerIdField, value); } }
		private string ownerIdField;
		public string _1903819935 { get { return _1903819935Field; } set { Set(ref _1903819935Field, value); } }
		private string _1903819935Field;
		public FolderRecord Folder { get { return folderField; } set { Set(ref folderField, value); } }
		private FolderRecord folderField;
		public IRole Role { get { return roleField; } set { Set(ref roleField, value); } }
		private IRole roleField;
		public AssociatedEntity Owner { get { return ownerField; } set { Set(ref ownerField, value); } }
		private AssociatedEntity ownerField;
		public AssociatedEntity Token { get { return tokenField; } set { Set(ref tokenField, value); } }
		private AssociatedEntity tokenField;
		public AssociatedEntity __491320665 { get { return __491320665Field; } set { Set(ref __491320665Field, value); } }
		private AssociatedEntity __491320665Field;
		public object CustomData { get; set; }
	}

	/// <summary>
	/// A role, with the accesses given under it.
	/// </summary>
	public class IRole : Role
	{
		public string TypeId { get { return typeIdField; } set { Set(ref typeIdField, value); } }
		private string typeIdField;
		public AccessTypeEntry AccessType { get { return accessTypeField; } set { Set(ref accessTypeField, value); } }
		private AccessTypeEntry accessTypeField;
		public override string EntityKey { get { return RoleId; } }
		public RelatedItemsProviderBase DataProvider { get; set; }
	}

	/// <summary>
	/// An entry of a store's log (logitem): level, time and the account that wrote it.
	/// </summary>
	public class LogItem : ProviderRecord
	{
		public string OwnerNodeId { get { return ownerNodeIdField; } set { Set(ref ownerNodeIdField, value); } }
		private string ownerNodeIdField;
		public DataItem OwnerNode { get { return ownerNodeField; } set { Set(ref ownerNodeField, value); } }
		private DataItem ownerNodeField;
		public DomainEntity Entity { get { return entityField; } set { Set(ref entityField, value); } }
		private DomainEntity entityField;
		public override string EntityKey { get { return Id ?? LogId; } }
		public string Id { get { return idField; } set { Set(ref idField, value); } }
		private string idField;
		public string LogId { get { return logIdField; } set { Set(ref logIdField, value); } }
		private string logIdField;
		public string Level { get { return levelField; } set { Set(ref levelField, value); } }
		private string levelField;
		public string LoggerId { get { return loggerIdField; } set { Set(ref loggerIdField, value); } }
		private string loggerIdField;
		public string _1967059228 { get { return _1967059228Field; } set { Set(ref _1967059228Field, value); } }
		private string _1967059228Field;
		public string __1971752838 { get { return __1971752838Field; } set { Set(ref __1971752838Field, value); } }
		private string __1971752838Field;
		public object Data { get { return dataField; } set { Set(ref dataField, value); } }
		private object dataField;
		public DateTime Timestamp { get { return timestampField; } set { Set(ref timestampField, value); } }
		private DateTime timestampField;
		public DateTime _773579376 { get { return _773579376Field; } set { Set(ref _773579376Field, value); } }
		private DateTime _773579376Field;
		public DataItem _219928317 { get { return _219928317Field; } set { Set(ref _219928317Field, value); } }
		private DataItem _219928317Field;
	}

	/// <summary>
	/// A security store as the access types list it.
	/// </summary>
	public class SiteContext : ProviderRecord
	{
		public override string EntityKey { get { return null; } }
		public VDiskSyncProviderBase DataProvider { get; set; }
	}

	/// <summary>
	/// A remote site (site): its protocol, domain and port, with its accounts, site zones and
	/// virtual disks.
	/// </summary>
	public class ParentLookup : ConnectionSettings
	{
		private EntitySet<DriveEntry> drives = new EntitySet<DriveEntry>();
		private bool drivesLoaded;
		public EntitySet<DriveEntry> Drives { get { if (FirstRead(ref drivesLoaded, DataProvider)) DataProvider.SyncVdisks(this, drives, new List<DriveEntry>(), ref syncResult); return drives; } }
		private EntitySet<FolderRecord> zones = new EntitySet<FolderRecord>();
		private bool zonesLoaded;
		/// <summary>The site's zones.</summary>
		public EntitySet<FolderRecord> ChildFolders { get { if (FirstRead(ref zonesLoaded, DataProvider)) DataProvider.SyncSiteZones(this, zones, new List<FolderRecord>(), ref syncResult); return zones; } }
		public override string EntityKey { get { return id; } }
		public VShellSyncBase DataProvider { get; set; }
		public string id { get { return _idField; } set { Set(ref _idField, value); } }
		private string _idField;
		public string name { get { return _nameField; } set { Set(ref _nameField, value); } }
		private string _nameField;
		public string domain { get { return _domainField; } set { Set(ref _domainField, value); } }
		private string _domainField;
		public string protocol { get { return _protocolField; } set { Set(ref _protocolField, value); } }
		private string _protocolField;
		public string Domain { get { return domainField; } set { Set(ref domainField, value); } }
		private string domainField;
		public string Protocol { get { return protocolField; } set { Set(ref protocolField, value); } }
		private string protocolField;
		public string ModelElementTypeId { get { return modelElementTypeIdField; } set { Set(ref modelElementTypeIdField, value); } }
		private string modelElementTypeIdField;
		public int? protocol_Number { get { return _protocol_NumberField; } set { Set(ref _protocol_NumberField, value); } }
		private int? _protocol_NumberField;
		public int? Port { get { return portField; } set { Set(ref portField, value); } }
		private int? portField;
		public object Data { get; set; }
	}

	/// <summary>
	/// An access token of a folder: its binary data, kept encoded in its areas (DomainRecords) of
	/// the security stores, and the accesses of its site zones.
	/// </summary>
	public class AssociatedEntity : BinaryBase
	{
		public string _1903819935 { get { return _1903819935Field; } set { Set(ref _1903819935Field, value); } }
		private string _1903819935Field;
		public override string EntityKey { get { return Id; } }
		public ProviderBase2 DataProvider { get; set; }
		public string Id { get { return idField; } set { Set(ref idField, value); } }
		private string idField;
		public string Name { get { return nameField; } set { Set(ref nameField, value); } }
		private string nameField;
		public string FolderId { get { return folderIdField; } set { Set(ref folderIdField, value); } }
		private string folderIdField;
		public string OwnerId { get { return ownerIdField; } set { Set(ref ownerIdField, value); } }
		private string ownerIdField;
		public string TokenKey { get { return tokenKeyField; } set { Set(ref tokenKeyField, value); } }
		private string tokenKeyField;
		public Binary BinaryData { get { return binaryDataField; } set { Set(ref binaryDataField, value); } }
		private Binary binaryDataField;
		public bool IsAuthorized { get { return isAuthorizedField; } set { Set(ref isAuthorizedField, value); } }
		private bool isAuthorizedField;
		public ChangeAction Action { get { return actionField; } set { Set(ref actionField, value); } }
		private ChangeAction actionField;
		public ChangeAction _action { get { return _actionField; } set { Set(ref _actionField, value); } }
		private ChangeAction _actionField;
		public FolderRecord Folder { get { return folderField; } set { Set(ref folderField, value); } }
		private FolderRecord folderField;
		public FolderRecord _parentFolder { get { return _parentFolderField; } set { Set(ref _parentFolderField, value); } }
		private FolderRecord _parentFolderField;
		public DomainEntity Owner { get { return ownerField; } set { Set(ref ownerField, value); } }
		private DomainEntity ownerField;
		public DomainEntity _createdInDomain { get { return _createdInDomainField; } set { Set(ref _createdInDomainField, value); } }
		private DomainEntity _createdInDomainField;
		public bool _toBeRefreshed { get; set; }
		public object Data { get; set; }
		private EntitySet<DomainRecord> domainRecords = new EntitySet<DomainRecord>();
		private bool domainRecordsLoaded;
		public EntitySet<DomainRecord> DomainRecords { get { if (FirstRead(ref domainRecordsLoaded, DataProvider)) DataProvider.SyncStorageAccesses(this, domainRecords, new List<DomainRecord>(), ref syncResult); return domainRecords; } }
		private EntitySet<RefItem> domains = new EntitySet<RefItem>();
		private bool domainsLoaded;
		public EntitySet<RefItem> Domains { get { if (FirstRead(ref domainsLoaded, DataProvider)) DataProvider.SyncSiteZoneAccesses(this, domains, new List<RefItem>(), ref syncResult); return domains; } }
	}

	/// <summary>
	/// A disk of the shell: a drive or network share of the machine, or a virtual disk of a remote
	/// site, with the folder records from its root on.
	/// </summary>
	public class DriveEntry : DriveRecord
	{
		public override string EntityKey { get { return id ?? DriveId; } }
		public ISyncHandler DataProvider { get; set; }
		public string ID { get { return id; } set { id = value; } }
		public string id { get { return _idField; } set { Set(ref _idField, value); } }
		private string _idField;
		public string DriveId { get { return driveIdField; } set { Set(ref driveIdField, value); } }
		private string driveIdField;
		public string DiskId { get { return diskIdField; } set { Set(ref diskIdField, value); } }
		private string diskIdField;
		public string DrivePath { get { return RootPath; } set { RootPath = value; } }
		public string FolderUrl { get { return folderUrlField; } set { Set(ref folderUrlField, value); } }
		private string folderUrlField;
		public string Label { get { return labelField; } set { Set(ref labelField, value); } }
		private string labelField;
		public string NetworkPath { get { return networkPathField; } set { Set(ref networkPathField, value); } }
		private string networkPathField;
		public string NetworkShare { get { return networkShareField; } set { Set(ref networkShareField, value); } }
		private string networkShareField;
		public string OwnerId { get { return ownerIdField; } set { Set(ref ownerIdField, value); } }
		private string ownerIdField;
		/// <summary>The separator of its paths (dirSeparator, _virtualPathSeparator and rootpath name it too).</summary>
		public string PathSeparator { get { return pathSeparatorField; } set { Set(ref pathSeparatorField, value); } }
		private string pathSeparatorField;
		/// <summary>The drive's or volume's root path (drivepath, DrivePath and _fs name it too).</summary>
		public string RootPath { get { return rootPathField; } set { Set(ref rootPathField, value); } }
		private string rootPathField;
		public string drivepath { get { return RootPath; } set { RootPath = value; } }
		public string drivetype { get { return _drivetypeField; } set { Set(ref _drivetypeField, value); } }
		private string _drivetypeField;
		public string rootpath { get { return PathSeparator; } set { PathSeparator = value; } }
		public string dirSeparator { get { return PathSeparator; } set { PathSeparator = value; } }
		public string _337662738 { get { return _337662738Field; } set { Set(ref _337662738Field, value); } }
		private string _337662738Field;
		public string __298866115 { get { return __298866115Field; } set { Set(ref __298866115Field, value); } }
		private string __298866115Field;
		public string _filePathIdx { get { return _filePathIdxField; } set { Set(ref _filePathIdxField, value); } }
		private string _filePathIdxField;
		public string _fs { get { return RootPath; } set { RootPath = value; } }
		public string _fullPath { get { return _fullPathField; } set { Set(ref _fullPathField, value); } }
		private string _fullPathField;
		public string _storeAccountId { get { return _storeAccountIdField; } set { Set(ref _storeAccountIdField, value); } }
		private string _storeAccountIdField;
		public string _storeProviderId { get { return _storeProviderIdField; } set { Set(ref _storeProviderIdField, value); } }
		private string _storeProviderIdField;
		public string _storeProviderName { get { return _storeProviderNameField; } set { Set(ref _storeProviderNameField, value); } }
		private string _storeProviderNameField;
		public string _virtualPathSeparator { get { return PathSeparator; } set { PathSeparator = value; } }
		public long? Capacity { get { return capacityField; } set { Set(ref capacityField, value); } }
		private long? capacityField;
		public long _unitId { get { return _unitIdField; } set { Set(ref _unitIdField, value); } }
		private long _unitIdField;
		public bool? IsReadOnly { get { return isReadOnlyField; } set { Set(ref isReadOnlyField, value); } }
		private bool? isReadOnlyField;
		public bool IsFromConfig { get { return isFromConfigField; } set { Set(ref isFromConfigField, value); } }
		private bool isFromConfigField;
		public bool isnetworkdrive { get { return _isnetworkdriveField; } set { Set(ref _isnetworkdriveField, value); } }
		private bool _isnetworkdriveField;
		public bool _420817314 { get { return _420817314Field; } set { Set(ref _420817314Field, value); } }
		private bool _420817314Field;
		public bool _isStoreGlobal { get { return _isStoreGlobalField; } set { Set(ref _isStoreGlobalField, value); } }
		private bool _isStoreGlobalField;
		public ConnectionSettings Connection { get { return connectionField; } set { Set(ref connectionField, value); } }
		private ConnectionSettings connectionField;
		public ParentLookup Owner { get { return ownerField; } set { Set(ref ownerField, value); } }
		private ParentLookup ownerField;
		public ParentLookup Parent { get { return parentField; } set { Set(ref parentField, value); } }
		private ParentLookup parentField;
		public ParentLookup _storeAccount { get { return _storeAccountField; } set { Set(ref _storeAccountField, value); } }
		private ParentLookup _storeAccountField;
		public object AssignedNode { get { return assignedNodeField; } set { Set(ref assignedNodeField, value); } }
		private object assignedNodeField;
		public bool _isNew { get; set; }
		public bool _toBeSaved { get; set; }
		public bool _toBeRefreshed { get; set; }
		public object CustomData { get; set; }
		public string _2038906551 { get; set; }
		public string __1554702445 { get; set; }
		public bool IsModified { get; set; }
		public bool IsPendingInsert { get; set; }
		public bool _1103362735 { get; set; }
		public bool __1267499714 { get; set; }

		/// <summary>The folders of the drive as DirectoryItems, its root first.</summary>
		private EntitySet<DirectoryItem> folders = new EntitySet<DirectoryItem>();
		public EntitySet<DirectoryItem> Folders { get { return folders; } }
		private EntitySet<Folder> componentsSet = new EntitySet<Folder>();
		private bool componentsLoaded;
		public EntitySet<Folder> components { get { if (FirstRead(ref componentsLoaded, DataProvider)) DataProvider.SyncDirectoryEntries(this, componentsSet, new List<Folder>(), ref syncResult); return componentsSet; } }
	}

	/// <summary>
	/// A site folder or a named group of application folders, with the folder records below it.
	/// </summary>
	public class ChildRecord : ProviderRecord
	{
		public override string EntityKey { get { return id; } }
		public FolderProviderBase3 DataProvider { get; set; }
		public string id { get { return _idField; } set { Set(ref _idField, value); } }
		private string _idField;
		public string name { get { return _nameField; } set { Set(ref _nameField, value); } }
		private string _nameField;
		public string text { get { return _textField; } set { Set(ref _textField, value); } }
		private string _textField;
		public string Name { get { return nameField; } set { Set(ref nameField, value); } }
		private string nameField;
		public string ApplicationId { get { return applicationIdField; } set { Set(ref applicationIdField, value); } }
		private string applicationIdField;
		public string DataGroupName { get { return dataGroupNameField; } set { Set(ref dataGroupNameField, value); } }
		private string dataGroupNameField;
		public string __190550969 { get { return __190550969Field; } set { Set(ref __190550969Field, value); } }
		private string __190550969Field;
		public bool _52993035 { get { return _52993035Field; } set { Set(ref _52993035Field, value); } }
		private bool _52993035Field;
		public object _450225586 { get; set; }
	}

	/// <summary>
	/// A source of a given type, with the virtual disks and zones of its kind.
	/// </summary>
	public class ITypedItem : ProviderRecord
	{
		public override string EntityKey { get { return SourceType; } }
		public ResourceSyncProviderBase DataProvider { get; set; }
		public string SourceType { get { return sourceTypeField; } set { Set(ref sourceTypeField, value); } }
		private string sourceTypeField;
		public string TypeName { get { return SourceType; } set { SourceType = value; } }
		public string TypeId { get; set; }
		public bool IsModified { get; set; }
	}

	/// <summary>
	/// A site domain (domain of a site zone): its name and path, with its virtual disks.
	/// </summary>
	public class ContainerEntry : ProviderRecord
	{
		public override string EntityKey { get { return EntryId ?? id; } }
		public FolderRecord Folder { get { return folderField; } set { Set(ref folderField, value); } }
		private FolderRecord folderField;
		/// <summary>The disk folder the domain's path resolves to.</summary>
		public Folder Directory { get; set; }
		public NodeSyncHandlerBase DataProvider { get; set; }
		public string id { get { return _idField; } set { Set(ref _idField, value); } }
		private string _idField;
		public string name { get { return _nameField; } set { Set(ref _nameField, value); } }
		private string _nameField;
		public string path { get { return _pathField; } set { Set(ref _pathField, value); } }
		private string _pathField;
		public string folderId { get { return _folderIdField; } set { Set(ref _folderIdField, value); } }
		private string _folderIdField;
		public string EntryId { get { return entryIdField; } set { Set(ref entryIdField, value); } }
		private string entryIdField;
		public string Name { get { return nameField; } set { Set(ref nameField, value); } }
		private string nameField;
		public string Path { get { return pathField; } set { Set(ref pathField, value); } }
		private string pathField;
		public string PathKey { get { return pathKeyField; } set { Set(ref pathKeyField, value); } }
		private string pathKeyField;
		public string FolderId { get { return folderIdField; } set { Set(ref folderIdField, value); } }
		private string folderIdField;
		public string _762236904 { get { return _762236904Field; } set { Set(ref _762236904Field, value); } }
		private string _762236904Field;
		public string __1306930412 { get { return __1306930412Field; } set { Set(ref __1306930412Field, value); } }
		private string __1306930412Field;
		public string _entryId { get { return _entryIdField; } set { Set(ref _entryIdField, value); } }
		private string _entryIdField;
		public bool deleted { get { return _deletedField; } set { Set(ref _deletedField, value); } }
		private bool _deletedField;
		public bool readOnly { get { return _readOnlyField; } set { Set(ref _readOnlyField, value); } }
		private bool _readOnlyField;
		public bool deviceIndependent { get { return _deviceIndependentField; } set { Set(ref _deviceIndependentField, value); } }
		private bool _deviceIndependentField;
		public FolderRecord folder { get { return _folderField; } set { Set(ref _folderField, value); } }
		private FolderRecord _folderField;
		public bool _toBeRefreshed { get; set; }
		public object CustomData { get; set; }
		private EntitySet<DomainInfo> domains = new EntitySet<DomainInfo>();
		private bool domainsLoaded;
		public EntitySet<DomainInfo> Domains { get { if (FirstRead(ref domainsLoaded, DataProvider)) DataProvider.SyncVDiskEntities(this, domains, new List<DomainInfo>(), ref syncResult); return domains; } }
	}

	/// <summary>
	/// A backup store host of a folder record (a backup domain, FileSys.FileBackupDomain): the backup
	/// folders (FolderItem) it keeps. Its id is the domain's DomainID, its folder's id the EntryID, its host
	/// name the DomainName and its store type the DomainType.
	/// </summary>
	public class FolderGroup : FileBackupDomain, HostRecordBase
	{
		private EntitySet<FolderItem> items = new EntitySet<FolderItem>();
		private bool itemsLoaded;
		private HandlingResult syncResult;
		public VShellProviderBase2 DataProvider { get; set; }
		public string GroupId { get { return DomainId; } set { DomainId = value; } }
		public string id { get { return DomainId; } set { DomainId = value; } }
		public string folderId { get { return EntryId; } set { EntryId = value; } }
		public string hostName { get { return DomainName; } set { DomainName = value; } }
		public string typeName { get { return DomainType; } set { DomainType = value; } }
		string HostRecordBase.FolderId { get { return EntryId; } set { EntryId = value; } }
		string HostRecordBase.HostName { get { return DomainName; } set { DomainName = value; } }
		string HostRecordBase.StoreType { get { return DomainType; } set { DomainType = value; } }
		public bool deleted { get { return IsDeleted; } set { IsDeleted = value; } }
		public bool readOnly { get; set; }
		public bool deviceIndependent { get; set; }
		public FolderRecord RootFolder { get; set; }
		public FolderRecord Folder { get { return RootFolder; } set { RootFolder = value; } }
		public FolderRecord folder { get { return RootFolder; } set { RootFolder = value; } }
		public object CustomData { get; set; }
		public EntitySet<FolderItem> Items
		{
			get
			{
				if (!itemsLoaded && DataProvider != null)
				{
					itemsLoaded = true;
					DataProvider.SyncFolders(this, items, new List<FolderItem>(), ref syncResult);
				}
				return items;
			}
		}
	}
}
