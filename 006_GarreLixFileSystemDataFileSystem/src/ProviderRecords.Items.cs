using System;
using System.Collections.Generic;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The records of the data providers (009): what they read from the account settings, the
	// security stores, the configuration, the annotations and the disk, and what their change
	// handlers write back.

	/// <summary>
	/// What DataContext.FillDriveRecord copies from a DriveInfo. A drive that is not ready has zero
	/// sizes and "??" as format and label.
	/// </summary>
	public abstract class DriveRecord : ProviderRecord
	{
		public bool IsReady { get; set; }
		public string DriveType { get; set; }
		public string DriveFormat { get; set; }
		public string VolumeLabel { get; set; }
		public string DisplayName { get; set; }
		public long AvailableFreeSpace { get; set; }
		public long TotalFreeSpace { get; set; }
		public long TotalSize { get; set; }
	}

	/// <summary>
	/// A folder on a drive, filled by DataContext.FillFileEntry.
	/// </summary>
	public class DirectoryItem : ProviderRecord, EntryDetails
	{
		public override string EntityKey { get { return FolderID ?? DirectoryID; } }
		public string FolderID { get; set; }
		public string DirectoryID { get; set; }
		public string ParentID { get; set; }
		public string DriveID { get; set; }
		public string Name { get; set; }
		public string PathKey { get; set; }
		public string RootId { get; set; }
		public string _2038906551 { get; set; }
		public string _935924381 { get; set; }
		public string __1866732736 { get; set; }
		public bool? Exists { get; set; }
		public bool? IsArchive { get; set; }
		public bool? IsCompressed { get; set; }
		public bool? IsDevice { get; set; }
		public bool? IsDirectory { get; set; }
		public bool? IsEncrypted { get; set; }
		public bool? IsHidden { get; set; }
		public bool? IsNormal { get; set; }
		public bool? IsNotContentIndexed { get; set; }
		public bool? IsOffline { get; set; }
		public bool? IsReadOnly { get; set; }
		public bool? IsReparsePoint { get; set; }
		public bool? IsSparseFile { get; set; }
		public bool? IsSystem { get; set; }
		public bool? IsTemporary { get; set; }
		public DateTime? CreatedOn { get; set; }
		public DateTime? LastAccessedOn { get; set; }
		public DateTime? LastWrittenOn { get; set; }
		public long? TotalSize { get; set; }
		public DirectoryItem Parent { get; set; }
		public DirectoryItem ParentFolder { get; set; }
		public DirectoryItem ParentDirectory { get; set; }
		public DriveEntry Drive { get; set; }
		public DriveEntry _1140664790 { get; set; }
		public bool IsModified { get; set; }
		public bool IsPendingInsert { get; set; }
		public bool IsBackupFolder { get; set; }
		public bool _1103362735 { get; set; }
		public bool __1267499714 { get; set; }
	}

	/// <summary>
	/// The kind a folder record belongs to ("Special_Folders", "Remote_Domains", "Virtual_Folders"
	/// ...), under the kind's node.
	/// </summary>
	public abstract class FolderNodeKind : ProviderRecord
	{
		public string NodeId { get; set; }
		public string KindName { get; set; }
	}

	/// <summary>
	/// A folder type; the special folders of the machine hang below the "Special_Folders" one.
	/// </summary>
	public class FolderEntity : FolderNodeKind
	{
		public override string EntityKey { get { return FolderTypeID ?? __190550969; } }
		public string Name { get; set; }
		public string TypeName { get; set; }
		public string FolderTypeID { get; set; }
		public string __190550969 { get { return FolderTypeID; } set { FolderTypeID = value; } }
		public string __1953985417 { get { return TypeName; } set { TypeName = value; } }
		public bool _1103362735 { get; set; }
		public bool __1267499714 { get; set; }
	}

	/// <summary>
	/// A special folder of the machine (an Environment.SpecialFolder name) below its folder type.
	/// </summary>
	public class FolderEntity2 : ProviderRecord
	{
		public override string EntityKey { get { return FolderId ?? SpecialFolderID; } }
		public string FolderId { get; set; }
		public string ParentId { get; set; }
		public string Name { get; set; }
		public string NodeKindID { get; set; }
		public string SpecialFolder { get; set; }
		public string SpecialFolderID { get; set; }
		public string FolderTypeID { get; set; }
		public string FolderName { get; set; }
		public FolderEntity Kind { get; set; }
		public FolderEntity ParentFolder { get; set; }
		public FolderEntity FolderType { get; set; }
		public bool IsFromConfig { get; set; }
	}

	/// <summary>
	/// Links a folder on the disk to the special folder or folder kind it stands for.
	/// </summary>
	public class FolderAccess : ProviderRecord
	{
		public override string EntityKey { get { return ID; } }
		public string ID { get; set; }
		public string FolderID { get; set; }
		public string DirectoryID { get; set; }
		public string NodeKindID { get; set; }
		public string SpecialFolderID { get; set; }
		public DirectoryItem Folder { get; set; }
		public FolderEntity2 FolderEntity { get; set; }
		public FolderEntity2 SpecialFolder { get; set; }
		public bool IsModified { get; set; }
		public bool IsPendingInsert { get; set; }
	}

	/// <summary>
	/// An attribute of a folder; FileSystemVShellProvider keeps none yet.
	/// </summary>
	public class AttributeRecord : ProviderRecord
	{
		public override string EntityKey { get { return null; } }
	}

	/// <summary>
	/// A folder a file entry is linked from, keyed by the file's key.
	/// </summary>
	public abstract class SourceRecordBase : ProviderRecord
	{
		public string EntryId { get; set; }
		public string FileKey { get; set; }
		public string FolderId { get; set; }
	}

	/// <summary>
	/// A note of an access domain's checklist.
	/// </summary>
	public abstract class ChecklistNote : ProviderRecord
	{
		public string FolderId { get; set; }
		public string ItemId { get; set; }
		public string OwnerName { get; set; }
	}

	/// <summary>
	/// A note kept as data of an access domain.
	/// </summary>
	public class NoteDataItem : ProviderRecord
	{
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
	/// What an extension rule is keyed by: the application file's node and the application.
	/// </summary>
	public abstract class IZoneFields : ProviderRecord
	{
		public string NodeId { get; set; }
		public string AppId { get; set; }
	}

	/// <summary>
	/// The application an item of an application file stands for, with its weight and state.
	/// </summary>
	public abstract class SyncItemState : ProviderRecord
	{
		public string NodeID { get; set; }
		public string AppID { get; set; }
		public int Weight { get; set; }
		public bool IsActive { get; set; }
	}

	/// <summary>
	/// Records of a file that VShellEmptyDataProvider keeps no items of.
	/// </summary>
	public class AuxRecordOne : ProviderRecord
	{
		public override string EntityKey { get { return null; } }
	}

	/// <summary>
	/// Records of a file that VShellEmptyDataProvider keeps no items of.
	/// </summary>
	public class AuxRecordTwo : ProviderRecord
	{
		public override string EntityKey { get { return null; } }
	}

	/// <summary>
	/// Records of a file that VShellEmptyDataProvider keeps no items of.
	/// </summary>
	public class AuxRecordThree : ProviderRecord
	{
		public override string EntityKey { get { return null; } }
	}

	/// <summary>
	/// A folder's entry the data provider keeps no items of.
	/// </summary>
	public class UnsupportedEntry : ProviderRecord
	{
		public override string EntityKey { get { return null; } }
	}

	/// <summary>
	/// A local account of the machine as the access layer knows it.
	/// </summary>
	public abstract class AccessRecord : ProviderRecord
	{
		public string AccountId { get { return accountIdField; } set { Set(ref accountIdField, value); } }
		private string accountIdField;
		public string UserName { get { return userNameField; } set { Set(ref userNameField, value); } }
		private string userNameField;
	}

	/// <summary>
	/// An account area's link to the site account it stands for.
	/// </summary>
	public abstract class AccountEntry : ProviderRecord
	{
		public string EntryId { get { return entryIdField; } set { Set(ref entryIdField, value); } }
		private string entryIdField;
		public string RefId { get { return refIdField; } set { Set(ref refIdField, value); } }
		private string refIdField;
	}

	/// <summary>
	/// The kind of an access type.
	/// </summary>
	public abstract class AssociatedItem : ProviderRecord
	{
		public string TypeId { get { return typeIdField; } set { Set(ref typeIdField, value); } }
		private string typeIdField;
		public string _typeId { get { return _typeIdField; } set { Set(ref _typeIdField, value); } }
		private string _typeIdField;
	}

	/// <summary>
	/// A security type as the access tokens name their action.
	/// </summary>
	public abstract class FileNodeBase : ProviderRecord
	{
		public string ActionId { get { return actionIdField; } set { Set(ref actionIdField, value); } }
		private string actionIdField;
		public string _id { get { return _idField; } set { Set(ref _idField, value); } }
		private string _idField;
	}

	/// <summary>
	/// Where a virtual disk lies below its site domain.
	/// </summary>
	public abstract class DirectoryProps : ProviderRecord
	{
		public string SubPath { get { return subPathField; } set { Set(ref subPathField, value); } }
		private string subPathField;
		public string VDiskId { get { return vDiskIdField; } set { Set(ref vDiskIdField, value); } }
		private string vDiskIdField;
	}

	/// <summary>
	/// What an access of a folder grants: the access token, role and folder it links.
	/// </summary>
	public abstract class IAccess : ProviderRecord
	{
		public string AccessId { get { return accessIdField; } set { Set(ref accessIdField, value); } }
		private string accessIdField;
		public string FolderId { get { return folderIdField; } set { Set(ref folderIdField, value); } }
		private string folderIdField;
		public string RoleId { get { return roleIdField; } set { Set(ref roleIdField, value); } }
		private string roleIdField;
		public string TokenId { get { return tokenIdField; } set { Set(ref tokenIdField, value); } }
		private string tokenIdField;
		public bool? IsEnabled { get { return isEnabledField; } set { Set(ref isEnabledField, value); } }
		private bool? isEnabledField;
	}

	/// <summary>
	/// A role of the security layer.
	/// </summary>
	public abstract class Role : ProviderRecord
	{
		public string RoleId { get { return roleIdField; } set { Set(ref roleIdField, value); } }
		private string roleIdField;
		public string RoleName { get { return roleNameField; } set { Set(ref roleNameField, value); } }
		private string roleNameField;
	}

	/// <summary>
	/// A zone of a site as the site providers list it.
	/// </summary>
	public class ZoneEntity : ProviderRecord
	{
		public override string EntityKey { get { return null; } }
	}

	/// <summary>
	/// How a remote site is reached.
	/// </summary>
	public abstract class ConnectionSettings : ProviderRecord
	{
		public string Name { get { return nameField; } set { Set(ref nameField, value); } }
		private string nameField;
		public string OwnerId { get { return ownerIdField; } set { Set(ref ownerIdField, value); } }
		private string ownerIdField;
	}

	/// <summary>
	/// A content type with the view modes shown for it.
	/// </summary>
	public class ContentTypeEntry : ProviderRecord
	{
		public override string EntityKey { get { return UID; } }
		public ViewProviderBase DataProvider { get; set; }
		public string UID { get { return uIDField; } set { Set(ref uIDField, value); } }
		private string uIDField;
		public string ConnectionId { get { return UID; } set { UID = value; } }
		public bool IsModified { get; set; }
		public string ConnectionString { get { return connectionStringField; } set { Set(ref connectionStringField, value); } }
		private string connectionStringField;
	}

	/// <summary>
	/// A view mode of a content type.
	/// </summary>
	public class ViewEntry : ProviderRecord
	{
		public override string EntityKey { get { return ID; } }
		public string ID { get; set; }
		public string Value { get; set; }
		public string Display { get; set; }
		public string ContentTypeUID { get; set; }
		public ContentTypeEntry ContentType { get; set; }
		public bool IsModified { get; set; }
		public bool IsPendingInsert { get; set; }
	}

	/// <summary>
	/// What an access token holds besides its name: the security type it was made under and the
	/// folder and account that own it.
	/// </summary>
	public abstract class BinaryBase : ProviderRecord
	{
		public string ActionId { get { return actionIdField; } set { Set(ref actionIdField, value); } }
		private string actionIdField;
		public string OwnerAccountId { get { return ownerAccountIdField; } set { Set(ref ownerAccountIdField, value); } }
		private string ownerAccountIdField;
		public string OwnerFolderId { get { return ownerFolderIdField; } set { Set(ref ownerFolderIdField, value); } }
		private string ownerFolderIdField;
		public string RefId { get { return refIdField; } set { Set(ref refIdField, value); } }
		private string refIdField;
		public string TokenId { get { return tokenIdField; } set { Set(ref tokenIdField, value); } }
		private string tokenIdField;
		public string _actionId { get { return _actionIdField; } set { Set(ref _actionIdField, value); } }
		private string _actionIdField;
		public string _createdBy { get { return _createdByField; } set { Set(ref _createdByField, value); } }
		private string _createdByField;
		public string _parentFolderId { get { return _parentFolderIdField; } set { Set(ref _parentFolderIdField, value); } }
		private string _parentFolderIdField;
	}

	/// <summary>
	/// An application as the data providers (009) read it: its ids and the extensions it handles
	/// ("default|audio|video" lists).
	/// </summary>
	public interface ApplicationInfo
	{
		string Id { get; set; }
		string ID { get; set; }
		string AppId { get; set; }
		string Extensions { get; set; }
		string _247287060 { get; set; }
		string __1507389540 { get; set; }
		string _611387507 { get; set; }
		string _421478588 { get; set; }
	}

	/// <summary>
	/// A folder record as the data providers (009) key it.
	/// </summary>
	public interface FolderRecordBase
	{
		string FolderId { get; set; }
		string RecordId { get; set; }
		string Name { get; set; }
		string ParentFolderId { get; set; }
		string VirtualId { get; set; }
		long? TotalSize { get; set; }
		string _folderId { get; set; }
		string _860114865 { get; set; }
		string _1537474387 { get; set; }
	}

	/// <summary>
	/// An access area's link to the access token it stands for.
	/// </summary>
	public interface DomainEntry
	{
		string EntryId { get; set; }
		string RefId { get; set; }
	}

	/// <summary>
	/// A backup store host as the data providers (009) key it.
	/// </summary>
	public interface HostRecordBase
	{
		string DomainId { get; set; }
		string FolderId { get; set; }
		string HostName { get; set; }
		string StoreType { get; set; }
	}

	/// <summary>
	/// A security store's place in the store documents.
	/// </summary>
	public interface DocumentNode
	{
		string StoreId { get; set; }
		string _id { get; set; }
		bool? IsEnabled { get; set; }
	}

	/// <summary>
	/// The application a share item stands for, with its weight and state.
	/// </summary>
	public interface ShareItemState
	{
		string NodeID { get; set; }
		string AppID { get; set; }
		int Weight { get; set; }
		bool IsActive { get; set; }
	}
}
