namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq.Mapping;

	/// <summary>
	/// A row of FileSys.WebUrlGraph, a web URL file (FileID) and the file it refers to (ReferenceID), as the
	/// web URL pages (005's FileSItem, PagedFileView3, FileChangeNotice) show and page it: under the names the
	/// filter language pairs with the columns (__390303800 FileID, _926144126 ReferenceID, _2047283598 Dumy),
	/// keyed by Label (FileID) and ReferenceId. FileChange and FileItemChange are its two pages' records.
	/// </summary>
	public abstract class FileChangeSource : TableRecord
	{
		private string fileId;
		private string referenceId;
		private string dummy;

		public virtual string FileId { get { return this.fileId; } set { this.SetValue(ref this.fileId, value, "FileId"); } }

		public virtual string ReferenceId { get { return this.referenceId; } set { this.SetValue(ref this.referenceId, value, "ReferenceId"); } }

		public virtual string Dummy { get { return this.dummy; } set { this.SetValue(ref this.dummy, value, "Dummy"); } }

		public string __390303800 { get { return this.FileId; } set { this.FileId = value; } }

		public string _926144126 { get { return this.ReferenceId; } set { this.ReferenceId = value; } }

		public string _2047283598 { get { return this.Dummy; } set { this.Dummy = value; } }

		/// <summary>
		/// The row's only text, its Dumy column.
		/// </summary>
		public string Title { get { return this.Dummy; } set { this.Dummy = value; } }

		public override string Label { get { return this.FileId; } set { this.FileId = value; } }

		public override string EntityKey { get { return this.FileId + "," + this.ReferenceId; } }
	}

	[Table(Name = "FileSys.[WebUrlGraph]")]
	public class FileChange : FileChangeSource
	{
		private FileRecord7 fileNode;
		private FileRecord7 referenceNode;

		/// <summary>
		/// The web URL file the row starts from and the one it refers to: setting one sets the row's key.
		/// </summary>
		public FileRecord7 FileNode { get { return this.fileNode; } set { this.fileNode = value; if (value != null) this.FileId = value.EntityKey; } }

		public FileRecord7 ReferenceNode { get { return this.referenceNode; } set { this.referenceNode = value; if (value != null) this.ReferenceId = value.EntityKey; } }

		[Column(Name = "[FileID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }

		[Column(Name = "[ReferenceID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
		public override string ReferenceId { get { return base.ReferenceId; } set { base.ReferenceId = value; } }

		[Column(Name = "[Dumy]", DbType = "NVarChar(50) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string Dummy { get { return base.Dummy; } set { base.Dummy = value; } }
	}

	[Table(Name = "FileSys.[WebUrlGraph]")]
	public class FileItemChange : FileChangeSource
	{
		private PolicyEntry fileIdPath;
		private PolicyEntry referenceIdPath;

		/// <summary>
		/// The entries the row starts from and refers to, as the entry view model picks them: setting one sets
		/// the row's key.
		/// </summary>
		public PolicyEntry WebUrlFileIdPath { get { return this.fileIdPath; } set { this.fileIdPath = value; if (value != null) this.FileId = value.EntityKey; } }

		public PolicyEntry WebUrlReferenceIdPath { get { return this.referenceIdPath; } set { this.referenceIdPath = value; if (value != null) this.ReferenceId = value.EntityKey; } }

		[Column(Name = "[FileID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }

		[Column(Name = "[ReferenceID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
		public override string ReferenceId { get { return base.ReferenceId; } set { base.ReferenceId = value; } }

		[Column(Name = "[Dumy]", DbType = "NVarChar(50) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string Dummy { get { return base.Dummy; } set { base.Dummy = value; } }
	}

	/// <summary>
	/// A row of FileSys.FolderLink as the folder-link pages (005's FolderLinkView, the hub's folder changes)
	/// show it: Id and _1154551507 (LinkID) are its key.
	/// </summary>
	public abstract class FolderLinkChange : TableRecord
	{
		private string linkId;
		private string entryId;
		private string folderId;
		private string domainPath;
		private string linkLabel;

		public virtual string LinkId { get { return this.linkId; } set { this.SetValue(ref this.linkId, value, "LinkId"); } }

		public virtual string EntryId { get { return this.entryId; } set { this.SetValue(ref this.entryId, value, "EntryId"); } }

		public virtual string FolderId { get { return this.folderId; } set { this.SetValue(ref this.folderId, value, "FolderId"); } }

		public virtual string DomainPath { get { return this.domainPath; } set { this.SetValue(ref this.domainPath, value, "DomainPath"); } }

		public virtual string LinkLabel { get { return this.linkLabel; } set { this.SetValue(ref this.linkLabel, value, "LinkLabel"); } }

		public string Id { get { return this.LinkId; } }

		public string _1154551507 { get { return this.LinkId; } set { this.LinkId = value; } }

		public override string Label { get { return this.LinkLabel; } set { this.LinkLabel = value; } }

		public override string EntityKey { get { return this.LinkId; } }
	}

	[Table(Name = "FileSys.[FolderLink]")]
	public class FolderChangeArgs : FolderLinkChange
	{
		[Column(Name = "[LinkID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
		public override string LinkId { get { return base.LinkId; } set { base.LinkId = value; } }

		[Column(Name = "[EntryID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged)]
		public override string EntryId { get { return base.EntryId; } set { base.EntryId = value; } }

		[Column(Name = "[FolderID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged)]
		public override string FolderId { get { return base.FolderId; } set { base.FolderId = value; } }

		[Column(Name = "[DomainPath]", DbType = "NVarChar(150) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string DomainPath { get { return base.DomainPath; } set { base.DomainPath = value; } }

		[Column(Name = "[LinkLabel]", DbType = "NVarChar(150) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string LinkLabel { get { return base.LinkLabel; } set { base.LinkLabel = value; } }
	}

	[Table(Name = "FileSys.[FolderLink]")]
	public class FolderItemChangeArgs : FolderLinkChange
	{
		[Column(Name = "[LinkID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
		public override string LinkId { get { return base.LinkId; } set { base.LinkId = value; } }

		[Column(Name = "[EntryID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged)]
		public override string EntryId { get { return base.EntryId; } set { base.EntryId = value; } }

		[Column(Name = "[FolderID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged)]
		public override string FolderId { get { return base.FolderId; } set { base.FolderId = value; } }

		[Column(Name = "[DomainPath]", DbType = "NVarChar(150) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string DomainPath { get { return base.DomainPath; } set { base.DomainPath = value; } }

		[Column(Name = "[LinkLabel]", DbType = "NVarChar(150) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string LinkLabel { get { return base.LinkLabel; } set { base.LinkLabel = value; } }
	}

	/// <summary>
	/// A row of FileSys.FileBackup as the backup pages (005's BackupPageView, FileBackupStoreView) list it,
	/// under the names the filter language pairs with its columns (_266192267 BackupID, __197663716 BackupDate,
	/// _932990359 VersionInfo).
	/// </summary>
	[Table(Name = "FileSys.[FileBackup]")]
	public partial class EntryChangeArgs : TableRecord
	{
		private string backupId;
		private string fileId;
		private string storeId;
		private string savedFileId;
		private DateTime backupDate;
		private string versionInfo;

		[Column(Name = "[BackupID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
		public string BackupId { get { return this.backupId; } set { this.SetValue(ref this.backupId, value, "BackupId"); } }

		[Column(Name = "[FileID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged)]
		public string FileId { get { return this.fileId; } set { this.SetValue(ref this.fileId, value, "FileId"); } }

		[Column(Name = "[StoreID]", DbType = "UniqueIdentifier NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged)]
		public string StoreId { get { return this.storeId; } set { this.SetValue(ref this.storeId, value, "StoreId"); } }

		[Column(Name = "[SavedFileID]", DbType = "UniqueIdentifier NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public string SavedFileId { get { return this.savedFileId; } set { this.SetValue(ref this.savedFileId, value, "SavedFileId"); } }

		[Column(Name = "[BackupDate]", DbType = "DateTime NOT NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public DateTime BackupDate { get { return this.backupDate; } set { this.SetValue(ref this.backupDate, value, "BackupDate"); } }

		[Column(Name = "[VersionInfo]", DbType = "NVarChar(80) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.WhenChanged)]
		public string VersionInfo { get { return this.versionInfo; } set { this.SetValue(ref this.versionInfo, value, "VersionInfo"); } }

		public string _266192267 { get { return this.BackupId; } set { this.BackupId = value; } }

		public DateTime __197663716 { get { return this.BackupDate; } set { this.BackupDate = value; } }

		public string _932990359 { get { return this.VersionInfo; } set { this.VersionInfo = value; } }

		private FileSystemItem savedFile;

		/// <summary>
		/// The saved copy's file item (the FileNode_SavedFileID link, __926991476 in the filter language).
		/// </summary>
		public FileSystemItem __926991476 { get { return this.savedFile; } set { this.SetValue(ref this.savedFile, value, "__926991476"); } }

		public override string EntityKey { get { return this.BackupId; } }
	}

	/// <summary>
	/// The file (FileEntity3) an entry view model (005's FileEntryViewModel3) edits before the hub is
	/// initialized, and the policy entry it has open.
	/// </summary>
	public class IFileQuerySource : FileEntity3
	{
		private PolicyEntry currentNode;

		public PolicyEntry CurrentNode { get { return this.currentNode; } set { if (this.currentNode != value) { this.RaisePropertyChanging(); this.currentNode = value; this.RaisePropertyChanged("CurrentNode"); } } }
	}
}
