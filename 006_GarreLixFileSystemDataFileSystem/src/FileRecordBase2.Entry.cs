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

		public string __1325259344 { get { return FileType; } }

		public long __446967716 { get { return FileSize; } }

		public string __1301504490 { get { return FileOwner; } }

		public string _1826570197 { get { return Comment; } }

		public int __1911286021 { get { return Priority; } }

		public System.Nullable<bool> _1216886533 { get { return IsHidden; } }

		public System.Nullable<bool> __945901087 { get { return IsArchived; } }

		public System.Nullable<bool> _226531243 { get { return IsEncrypted; } }

		public System.Nullable<bool> _1349288798 { get { return IsExported; } }

		public System.Nullable<bool> _1614066864 { get { return IsImported; } }

		public System.Nullable<bool> __834638788 { get { return IsShared; } }

		public System.Nullable<bool> __1149270320 { get { return IsLocked; } }

		public System.Nullable<bool> _1906627346 { get { return IsPinned; } }

		public System.Nullable<System.DateTime> CreationTime { get { return CreatedDate; } }

		public System.Nullable<System.DateTime> LastWriteTime { get { return ExpiryDate; } }

		public System.Nullable<System.DateTime> ModifyingTime { get { return ExpiryDate; } }

		public System.Nullable<System.DateTime> DateModified { get { return ExpiryDate; } }

		public System.Nullable<System.DateTime> LastAccessTime { get { return ModifiedDate; } }

		public System.Nullable<System.DateTime> DateTimeAccessed { get { return ModifiedDate; } }

		public System.Nullable<System.DateTime> AccessDate { get { return ModifiedDate; } }

		public long FileSizeByte { get { return FileSize; } }

		public System.Nullable<bool> IsFolder { get { return IsSystem; } }

		public string ItemName { get { return FileType; } }

		public System.Nullable<bool> Starred { get { return StarredProperty; } }

		public System.Nullable<bool> IsStarred { get { return StarredProperty; } }
		#endregion

		#region IFileEntry: the views' marks on an entry
		/// <summary>
		/// Selection, expansion, marks and the flag columns are the views' state of an entry, not columns
		/// of the table: they live on the record while it is loaded.
		/// </summary>
		public bool IsSelected { get { return isSelected; } set { isSelected = value; } }

		public System.Nullable<bool> IsMarked { get { return isMarked; } set { isMarked = value; } }

		public bool FlagEnabled { get { return flagEnabled; } set { flagEnabled = value; } }

		public System.Nullable<bool> StarredProperty { get { return starred; } set { starred = value; } }

		public System.Nullable<bool> PrimaryFlag { get { return primaryFlag; } set { primaryFlag = value; } }

		public System.Nullable<bool> SecondaryFlag { get { return secondaryFlag; } set { secondaryFlag = value; } }

		public System.Nullable<bool> TertiaryFlag { get { return tertiaryFlag; } set { tertiaryFlag = value; } }

		public System.Nullable<bool> ThirdFlag { get { return thirdFlag; } set { thirdFlag = value; } }

		public System.Nullable<bool> FourthFlag { get { return fourthFlag; } set { fourthFlag = value; } }

		/// <summary>
		/// The sort and filter keys the other views' queries read through IFileEntry that are not columns of
		/// the FileNode table (dates, flags and values of other entry kinds): a file record holds what a view
		/// sets in them while it is loaded; unset, each is its type's default.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<string, object> viewValues = new System.Collections.Generic.Dictionary<string, object>();

		private T ViewValue<T>(string name)
		{
			object value;
			return viewValues.TryGetValue(name, out value) && value is T ? (T)value : default(T);
		}

		public System.Nullable<System.DateTime> EntryDate { get { return ViewValue<System.Nullable<System.DateTime>>("EntryDate"); } set { viewValues["EntryDate"] = value; } }

		public System.Nullable<System.DateTime> ItemDate { get { return ViewValue<System.Nullable<System.DateTime>>("ItemDate"); } set { viewValues["ItemDate"] = value; } }

		public System.Nullable<System.DateTime> SortDate { get { return ViewValue<System.Nullable<System.DateTime>>("SortDate"); } set { viewValues["SortDate"] = value; } }

		public System.Nullable<System.DateTime> AltSortDate { get { return ViewValue<System.Nullable<System.DateTime>>("AltSortDate"); } set { viewValues["AltSortDate"] = value; } }

		public System.Nullable<System.DateTime> ChannelDate { get { return ViewValue<System.Nullable<System.DateTime>>("ChannelDate"); } set { viewValues["ChannelDate"] = value; } }

		public bool Flag { get { return ViewValue<bool>("Flag"); } set { viewValues["Flag"] = value; } }

		public System.Nullable<bool> FirstFlag { get { return ViewValue<System.Nullable<bool>>("FirstFlag"); } set { viewValues["FirstFlag"] = value; } }

		public System.Nullable<bool> SecondFlag { get { return ViewValue<System.Nullable<bool>>("SecondFlag"); } set { viewValues["SecondFlag"] = value; } }

		public System.Nullable<bool> FlagValue { get { return ViewValue<System.Nullable<bool>>("FlagValue"); } set { viewValues["FlagValue"] = value; } }

		public System.Nullable<bool> FlagProperty { get { return ViewValue<System.Nullable<bool>>("FlagProperty"); } set { viewValues["FlagProperty"] = value; } }

		public System.Nullable<bool> Flagged { get { return ViewValue<System.Nullable<bool>>("Flagged"); } set { viewValues["Flagged"] = value; } }

		public System.Nullable<bool> IsFlagged { get { return ViewValue<System.Nullable<bool>>("IsFlagged"); } set { viewValues["IsFlagged"] = value; } }

		public System.Nullable<bool> NullableFlag { get { return ViewValue<System.Nullable<bool>>("NullableFlag"); } set { viewValues["NullableFlag"] = value; } }

		public System.Nullable<bool> OptionalFlag { get { return ViewValue<System.Nullable<bool>>("OptionalFlag"); } set { viewValues["OptionalFlag"] = value; } }

		public System.Nullable<bool> StateValue { get { return ViewValue<System.Nullable<bool>>("StateValue"); } set { viewValues["StateValue"] = value; } }

		public System.Nullable<bool> Filtered { get { return ViewValue<System.Nullable<bool>>("Filtered"); } set { viewValues["Filtered"] = value; } }

		public System.Nullable<bool> Disabled { get { return ViewValue<System.Nullable<bool>>("Disabled"); } set { viewValues["Disabled"] = value; } }

		public System.Nullable<bool> DeletedProperty { get { return ViewValue<System.Nullable<bool>>("DeletedProperty"); } set { viewValues["DeletedProperty"] = value; } }

		public System.Nullable<bool> IsUser { get { return ViewValue<System.Nullable<bool>>("IsUser"); } set { viewValues["IsUser"] = value; } }

		public System.Nullable<bool> NotVariableWorkingDirectory { get { return ViewValue<System.Nullable<bool>>("NotVariableWorkingDirectory"); } set { viewValues["NotVariableWorkingDirectory"] = value; } }

		public System.Nullable<int> IntegerValue { get { return ViewValue<System.Nullable<int>>("IntegerValue"); } set { viewValues["IntegerValue"] = value; } }

		public System.Nullable<int> BitRate { get { return ViewValue<System.Nullable<int>>("BitRate"); } set { viewValues["BitRate"] = value; } }

		public System.Nullable<long> LongValue { get { return ViewValue<System.Nullable<long>>("LongValue"); } set { viewValues["LongValue"] = value; } }

		public System.Nullable<long> TAMANOPLANTILLA { get { return ViewValue<System.Nullable<long>>("TAMANOPLANTILLA"); } set { viewValues["TAMANOPLANTILLA"] = value; } }

		public string StringValue { get { return ViewValue<string>("StringValue"); } set { viewValues["StringValue"] = value; } }

		public string TextValue { get { return ViewValue<string>("TextValue"); } set { viewValues["TextValue"] = value; } }

		public string TertiaryProperty { get { return ViewValue<string>("TertiaryProperty"); } set { viewValues["TertiaryProperty"] = value; } }

		public string FilesDataVersion { get { return ViewValue<string>("FilesDataVersion"); } set { viewValues["FilesDataVersion"] = value; } }

		public string PLANTILLA { get { return ViewValue<string>("PLANTILLA"); } set { viewValues["PLANTILLA"] = value; } }

		public string NOMBREPLANTILLA { get { return ViewValue<string>("NOMBREPLANTILLA"); } set { viewValues["NOMBREPLANTILLA"] = value; } }

		public System.Nullable<bool> FileFlag { get { return ViewValue<System.Nullable<bool>>("FileFlag"); } set { viewValues["FileFlag"] = value; } }

		public System.Nullable<bool> BoolFlag { get { return ViewValue<System.Nullable<bool>>("BoolFlag"); } set { viewValues["BoolFlag"] = value; } }

		public System.Nullable<System.DateTime> FileDate { get { return ViewValue<System.Nullable<System.DateTime>>("FileDate"); } set { viewValues["FileDate"] = value; } }

		public string Checksum { get { return ViewValue<string>("Checksum"); } set { viewValues["Checksum"] = value; } }
		#endregion
	}
}
