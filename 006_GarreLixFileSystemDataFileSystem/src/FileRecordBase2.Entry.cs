namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The file record as a RecordBase and as the IFileEntry the UI layer's queries read. The base's
	/// properties stand for the columns of FileSys.FileNode in table order (PermissionRecord maps each to its
	/// column, FileNode names each in its DataMember): FileName = FileID, FilePath = DirectoryID, FileType =
	/// NameOfFile, FileOwner = FileExt, IsHidden = HasBackup, IsArchived = IsUptodate, Comment = MimeType,
	/// CreatedDate = CreateTime, IsSystem = IsDirectory, IsFavorite = FileExists, Priority = VisitPriority,
	/// IsShared = IsArchive, IsLocked = IsCompressed, IsPinned = IsDevice, IsIndexed = IsEncrypted,
	/// IsEncrypted = IsHidden, IsCompressed = IsNormal, IsSynced = IsNotContentIndexed, IsBackedUp = IsOffline,
	/// IsVerified = IsReparsePoint, IsTrashed = IsSparseFile, IsExported = IsSystem, IsImported = IsTemporary,
	/// ModifiedDate = LastAccess, Revision = LastStay, AccessedDate = LastVisit, ExpiryDate = LastWrite.
	/// The members below read the columns under the names the UI layer uses: the column names, and the
	/// names its filter language pairs with them (FieldDescriptor("__390303800", "FileID") ...).
	/// </summary>
	public abstract partial class FileRecordBase2
	{
		private double? score;
		private long? startTicks;
		private long? endTicks;
		private bool isSelected;
		private bool isExpanded;
		private bool? isMarked;
		private bool flagEnabled;
		private bool? starred;
		private bool? primaryFlag;
		private bool? secondaryFlag;
		private bool? tertiaryFlag;
		private bool? thirdFlag;
		private bool? fourthFlag;

		#region RecordBase
		public override string Name { get { return FileType; } set { FileType = value; } }

		public override string Label { get { return FileType; } set { FileType = value; } }

		public override string Description { get { return Comment; } set { Comment = value; } }

		public override string Category { get { return FileOwner; } set { FileOwner = value; } }

		public override string Reference { get { return FilePath; } set { FilePath = value; } }

		public override string Owner { get { return FileOwner; } set { FileOwner = value; } }

		public override System.Nullable<System.DateTime> CreatedOn { get { return CreatedDate; } set { CreatedDate = value; } }

		public override string Notes { get { return Comment; } set { Comment = value; } }

		/// <summary>
		/// The FileNode table has no score or time span: a file record holds them in memory only.
		/// </summary>
		public override System.Nullable<double> Score { get { return score; } set { score = value; } }

		public override System.Nullable<long> StartTicks { get { return startTicks; } set { startTicks = value; } }

		public override System.Nullable<long> EndTicks { get { return endTicks; } set { endTicks = value; } }

		/// <summary>
		/// A file record has no category, key/value, parent record or access record of its own; its links
		/// are its directory and its metadata (Metadata).
		/// </summary>
		public override CategoryBase PrimaryLink { get { return null; } }

		public override KeyValueBase SecondaryLink { get { return null; } }

		public override RecordBase ParentLink { get { return null; } }

		public override AccessRecordBase ExtraLink { get { return null; } }
		#endregion

		#region IFileEntry: the FileNode columns
		public string Key { get { return FileName; } }

		public string __390303800 { get { return FileName; } }

		public string Caption { get { return FileType; } }

		public string DisplayName { get { return FileType; } }

		public string FileExt { get { return FileOwner; } }

		public string MimeType { get { return Comment; } }

		public long Size { get { return FileSize; } }

		public System.Nullable<long> Length { get { return FileSize; } }

		public int SortKey { get { return Priority; } }

		public bool _1278711427 { get { return IsFavorite; } }

		public System.Nullable<bool> HasBackup { get { return IsHidden; } }

		public System.Nullable<bool> IsUptodate { get { return IsArchived; } }

		public System.Nullable<bool> IsDirectory { get { return IsSystem; } }

		public System.Nullable<bool> __1539410377 { get { return IsSystem; } }

		public System.Nullable<bool> ArchiveProperty { get { return IsShared; } }

		public System.Nullable<bool> CompressedProperty { get { return IsLocked; } }

		public System.Nullable<bool> DeviceProperty { get { return IsPinned; } }

		public System.Nullable<bool> __1455719150 { get { return IsIndexed; } }

		public System.Nullable<bool> IsNormal { get { return IsCompressed; } }

		public System.Nullable<bool> __1947635438 { get { return IsCompressed; } }

		public System.Nullable<bool> IsNotContentIndexed { get { return IsSynced; } }

		public System.Nullable<bool> __208263238 { get { return IsSynced; } }

		public System.Nullable<bool> IsOffline { get { return IsBackedUp; } }

		public System.Nullable<bool> _575200213 { get { return IsBackedUp; } }

		public System.Nullable<bool> IsReparsePoint { get { return IsVerified; } }

		public System.Nullable<bool> _685334087 { get { return IsVerified; } }

		public System.Nullable<bool> IsSparseFile { get { return IsTrashed; } }

		public System.Nullable<bool> _258222084 { get { return IsTrashed; } }

		public System.Nullable<bool> IsTemporary { get { return IsImported; } }

		public System.Nullable<System.DateTime> CreateTime { get { return CreatedDate; } }

		public System.Nullable<System.DateTime> FirstDate { get { return CreatedDate; } }

		public System.Nullable<System.DateTime> __1124629653 { get { return CreatedDate; } }

		public System.Nullable<System.DateTime> LastAccess { get { return ModifiedDate; } }

		public System.Nullable<System.DateTime> __2089201813 { get { return ModifiedDate; } }

		public System.Nullable<long> LastStay { get { return Revision; } }

		public System.Nullable<long> __1918805074 { get { return Revision; } }

		public System.Nullable<System.DateTime> LastVisit { get { return AccessedDate; } }

		public System.Nullable<System.DateTime> _380215588 { get { return AccessedDate; } }

		public System.Nullable<System.DateTime> LastWrite { get { return ExpiryDate; } }

		public System.Nullable<System.DateTime> UpdatedOn { get { return ExpiryDate; } }

		public System.Nullable<System.DateTime> _1879829469 { get { return ExpiryDate; } }
		#endregion

		#region IFileEntry: the views' marks on an entry
		/// <summary>
		/// Selection, expansion, marks and the flag columns are the views' state of an entry, not columns
		/// of the table: they live on the record while it is loaded.
		/// </summary>
		public bool IsSelected { get { return isSelected; } set { isSelected = value; } }

		public bool IsExpanded { get { return isExpanded; } set { isExpanded = value; } }

		public System.Nullable<bool> IsMarked { get { return isMarked; } set { isMarked = value; } }

		public bool FlagEnabled { get { return flagEnabled; } set { flagEnabled = value; } }

		public System.Nullable<bool> StarredProperty { get { return starred; } set { starred = value; } }

		public System.Nullable<bool> PrimaryFlag { get { return primaryFlag; } set { primaryFlag = value; } }

		public System.Nullable<bool> SecondaryFlag { get { return secondaryFlag; } set { secondaryFlag = value; } }

		public System.Nullable<bool> TertiaryFlag { get { return tertiaryFlag; } set { tertiaryFlag = value; } }

		public System.Nullable<bool> ThirdFlag { get { return thirdFlag; } set { thirdFlag = value; } }

		public System.Nullable<bool> FourthFlag { get { return fourthFlag; } set { fourthFlag = value; } }
		#endregion
	}
}
