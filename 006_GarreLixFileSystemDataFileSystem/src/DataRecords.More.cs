// The rest of the UI layer's (005) names for records it only reads through them: each is
// the shape of the two records (the [Table] row and its [DataContract] twin) that a view model binds by turns
// (before and after FileSystemSyncView is initialized). The view model reads the shape's members in the order of
// its table's columns, so each member is implemented explicitly on the column it stands for; a hidden name is the
// one the view model and the filters' FieldDescriptor2 give the column.
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.ComponentModel;
	using System.Data.Linq.Mapping;

	/// <summary>
	/// A folder link (FileSys.FolderLink: FileSortOption and its twin FileFilterOption) as the folder link
	/// views list and edit it: LinkID, EntryID, FolderID, DomainPath and LinkLabel under their hidden names.
	/// </summary>
	public interface FileSelection : INotifyPropertyChanged
	{
		string _1154551507 { get; set; }
		string _1416302395 { get; set; }
		string _935924381 { get; set; }
		string __1306930412 { get; set; }
		string _762236904 { get; set; }
		bool _52993035 { get; set; }
	}

	public partial class FileSortOption : FileSelection
	{
		/// <summary>EntryID.</summary>
		public string _1416302395 { get { return this.EntryId; } set { this.EntryId = value; } }

		/// <summary>FolderID.</summary>
		public string _935924381 { get { return this.FolderId; } set { this.FolderId = value; } }

		/// <summary>DomainPath.</summary>
		public string __1306930412 { get { return this.DomainPath; } set { this.DomainPath = value; } }

		/// <summary>LinkLabel.</summary>
		public string _762236904 { get { return this.LinkLabel; } set { this.LinkLabel = value; } }
	}

	public partial class FileFilterOption : FileSelection
	{
		/// <summary>EntryID.</summary>
		public string _1416302395 { get { return this.EntryId; } set { this.EntryId = value; } }

		/// <summary>FolderID.</summary>
		public string _935924381 { get { return this.FolderId; } set { this.FolderId = value; } }

		/// <summary>DomainPath.</summary>
		public string __1306930412 { get { return this.DomainPath; } set { this.DomainPath = value; } }

		/// <summary>LinkLabel.</summary>
		public string _762236904 { get { return this.LinkLabel; } set { this.LinkLabel = value; } }
	}

	/// <summary>
	/// A file backup (FileSys.FileBackup: ItemEntry and EntryChangeArgs) as the backup pages list it: its
	/// BackupID (_266192267), BackupDate (__197663716), VersionInfo (_932990359), SavedFileID (_310014389),
	/// its change, and the pinned and stale marks the pages keep on it.
	/// </summary>
	public interface ItemInfo : INotifyPropertyChanged
	{
		string _266192267 { get; set; }
		ChangeKind ChangeState { get; set; }
		bool IsPinned { get; set; }
		bool IsStale { get; set; }
		DateTime __197663716 { get; set; }
		string _932990359 { get; set; }
		string _310014389 { get; set; }
	}

	public partial class ItemEntry : ItemInfo
	{
	}

	public partial class EntryChangeArgs : ItemInfo
	{
	}

	/// <summary>
	/// A backup domain (FileSys.FileBackupDomain: DomainRecord and DomainRecordAlt) as its change record shows
	/// it: Id = DomainID, Description = EntryID, Path = FileSysID, Text = DomainName, Label = DomainType,
	/// TagName = EncodingType.
	/// </summary>
	public interface LinkInfo : INotifyPropertyChanged
	{
		string Id { get; set; }
		string Description { get; set; }
		string Path { get; set; }
		string Text { get; set; }
		string Label { get; set; }
		string TagName { get; set; }
	}

	public partial class DomainRecord : LinkInfo
	{
		private string entryId;
		[Column(Name="[EntryID]", Storage="entryId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string EntryId
		{
			get { return this.entryId; }
			set { this.SetValue(ref this.entryId, value, "EntryId"); }
		}

		private string fileSysId;
		[Column(Name="[FileSysID]", Storage="fileSysId", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string FileSysId
		{
			get { return this.fileSysId; }
			set { this.SetValue(ref this.fileSysId, value, "FileSysId"); }
		}

		string LinkInfo.Description { get { return this.EntryId; } set { this.EntryId = value; } }
		string LinkInfo.Path { get { return this.FileSysId; } set { this.FileSysId = value; } }
		string LinkInfo.Text { get { return this._2121520402; } set { this._2121520402 = value; } }
		string LinkInfo.Label { get { return this.__450944012; } set { this.__450944012 = value; } }
		string LinkInfo.TagName { get { return this._1499394777; } set { this._1499394777 = value; } }
	}

	public partial class DomainRecordAlt : LinkInfo
	{
		private string entryId;
		[Column(Name="[EntryID]", Storage="entryId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string EntryId
		{
			get { return this.entryId; }
			set { this.SetValue(ref this.entryId, value, "EntryId"); }
		}

		private string fileSysId;
		[Column(Name="[FileSysID]", Storage="fileSysId", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string FileSysId
		{
			get { return this.fileSysId; }
			set { this.SetValue(ref this.fileSysId, value, "FileSysId"); }
		}

		string LinkInfo.Id { get { return this.__1649851302; } set { this.__1649851302 = value; } }
		string LinkInfo.Description { get { return this.EntryId; } set { this.EntryId = value; } }
		string LinkInfo.Path { get { return this.FileSysId; } set { this.FileSysId = value; } }
		string LinkInfo.Text { get { return this._2121520402; } set { this._2121520402 = value; } }
		string LinkInfo.Label { get { return this.__450944012; } set { this.__450944012 = value; } }
		string LinkInfo.TagName { get { return this._1499394777; } set { this._1499394777 = value; } }
	}

	/// <summary>
	/// A security domain (Access.SecurityDomain: SiteEntityBase, the base of SecurityDomain and its twin
	/// SecurityDomain2, so of FolderEntry3 and FileEntry16 as well) as its column entry and the domain list
	/// show and edit it, its columns in table order: Name = GroupID, Code = StorageID, Path = ParentID,
	/// IsEnabled = InheritParentKey, IsReadOnly = IsDataRecovered, Owner = NameOfUser, Label = DomainLabel,
	/// Filter = GroupData, IsLocked = IsDefaultDomain, ExpiresOn = LastKeyLoaded, Comment = PwdString,
	/// Priority = SessionExpireTime.
	/// </summary>
	public partial interface DataRecord7 : INotifyPropertyChanged
	{
		string Name { get; set; }
		string Code { get; set; }
		string Path { get; set; }
		bool IsEnabled { get; set; }
		bool IsReadOnly { get; set; }
		string Owner { get; set; }
		string Label { get; set; }
		string Filter { get; set; }
		Nullable<bool> IsLocked { get; set; }
		Nullable<DateTime> ExpiresOn { get; set; }
		string Comment { get; set; }
		Nullable<int> Priority { get; set; }
	}

	public abstract partial class SiteEntityBase : DataRecord7
	{
		string DataRecord7.Name { get { return this.Id; } set { this.Id = value; } }
		string DataRecord7.Code { get { return this.DomainName; } set { this.DomainName = value; } }
		string DataRecord7.Path { get { return this.Protocol; } set { this.Protocol = value; } }
		bool DataRecord7.IsEnabled { get { return this.IsEnabled; } set { this.IsEnabled = value; } }
		bool DataRecord7.IsReadOnly { get { return this.IsLocked; } set { this.IsLocked = value; } }
		string DataRecord7.Owner { get { return this.Name; } set { this.Name = value; } }
		string DataRecord7.Label { get { return this.Description; } set { this.Description = value; } }
		string DataRecord7.Filter { get { return this.Notes; } set { this.Notes = value; } }
		Nullable<bool> DataRecord7.IsLocked { get { return this.IsTrusted; } set { this.IsTrusted = value; } }
		Nullable<DateTime> DataRecord7.ExpiresOn { get { return this.LastModified; } set { this.LastModified = value; } }
		string DataRecord7.Comment { get { return this.Comment; } set { this.Comment = value; } }
		Nullable<int> DataRecord7.Priority { get { return this.Port; } set { this.Port = value; } }
	}

	/// <summary>
	/// An identity map row (Access.IdentityMap: ShellRow and FileRecord6) as its file item shows it: AssocId =
	/// AssocID, Title = GlobalID (the global identity it maps), Summary = LocalID (the access identity),
	/// Notes = Note.
	/// </summary>
	public interface FolderInfo : INotifyPropertyChanged
	{
		string AssocId { get; set; }
		string Title { get; set; }
		string Summary { get; set; }
		string Notes { get; set; }
	}

	/// <summary>
	/// The [DataContract] twin of FileRecord6 (IdentityMap): its columns under the hidden names the association
	/// filter gives them, the item's update mark, and the identities it maps (LeftChild the access identity,
	/// RightChild the global identity).
	/// </summary>
	public class ShellRow : IdentityMap, FolderInfo
	{
		private bool isUpdating;

		/// <summary>AssocID.</summary>
		public string __661386167 { get { return this.AssocId; } set { this.AssocId = value; } }

		/// <summary>Note.</summary>
		public string _1307441159 { get { return this.Note; } set { this.Note = value; } }

		public bool IsUpdating { get { return this.isUpdating; } set { this.isUpdating = value; } }

		public AccessIdentity LeftChild { get { return this.MapGroup; } set { this.MapGroup = value; } }

		public GlobalIdentity2 RightChild { get { return this.Owner; } set { this.Owner = value; } }

		string FolderInfo.Title { get { return this.GlobalId; } set { this.GlobalId = value; } }
		string FolderInfo.Summary { get { return this.LocalId; } set { this.LocalId = value; } }
		string FolderInfo.Notes { get { return this.Note; } set { this.Note = value; } }
	}

	public partial class FileRecord6 : FolderInfo
	{
		string FolderInfo.Title { get { return this.GlobalId; } set { this.GlobalId = value; } }
		string FolderInfo.Summary { get { return this.LocalId; } set { this.LocalId = value; } }
		string FolderInfo.Notes { get { return this.Note; } set { this.Note = value; } }
	}

	/// <summary>
	/// An account domain (Access.AccessAccountDomain: FileRecord27 and its twin FileRecordV2) as its node view
	/// model shows it, its columns in table order: Name = AssocID, Title = AccountID, Key = GroupID,
	/// IsProtected = Available, Content = AcountData, Comment = EncodingType.
	/// </summary>
	public interface FileSystemEntity : INotifyPropertyChanged
	{
		string Name { get; set; }
		string Title { get; set; }
		string Key { get; set; }
		bool IsProtected { get; set; }
		string Content { get; set; }
		string Comment { get; set; }
	}

	public partial class FileRecord27 : FileSystemEntity
	{
		string FileSystemEntity.Name { get { return this.EntryId; } set { this.EntryId = value; } }
		string FileSystemEntity.Title { get { return this.AccountID; } set { this.AccountID = value; } }
		string FileSystemEntity.Key { get { return this.FolderName; } set { this.FolderName = value; } }
		bool FileSystemEntity.IsProtected { get { return this.IsHidden; } set { this.IsHidden = value; } }
		string FileSystemEntity.Content { get { return this.Description; } set { this.Description = value; } }
		string FileSystemEntity.Comment { get { return this.Path; } set { this.Path = value; } }
	}

	public partial class FileRecordV2 : FileSystemEntity
	{
		string FileSystemEntity.Name { get { return this.EntryId; } set { this.EntryId = value; } }
		string FileSystemEntity.Title { get { return this.AccountID; } set { this.AccountID = value; } }
		string FileSystemEntity.Key { get { return this.FolderName; } set { this.FolderName = value; } }
		bool FileSystemEntity.IsProtected { get { return this.IsHidden; } set { this.IsHidden = value; } }
		string FileSystemEntity.Content { get { return this.Description; } set { this.Description = value; } }
		string FileSystemEntity.Comment { get { return this.Path; } set { this.Path = value; } }
	}

	/// <summary>
	/// The folder entry rows of both layouts (FolderEntry and FolderEntry2, FileSys.FolderEntry), which the
	/// folder catalogue hands on as one kind of record.
	/// </summary>
	public abstract partial class FolderRowBase : RecordBase
	{
	}

	/// <summary>
	/// A folder entry (FolderEntry2, [FolderEntry]) as the folder catalogue's trash and sync record sets list
	/// it; FolderData is its [DataContract] twin.
	/// </summary>
	public partial class FolderItem3 : FolderEntry2
	{
	}
}
