namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// A role record as the role pages (005's PagedRecordView, FileEntry9) page, look up and show it: the role
	/// records of both layouts (AccessRoleRecord, LegacyAccessRoleRecord) are handed around as it.
	/// </summary>
	public interface StorageContext : INotifyPropertyChanged
	{
		string RoleId { get; set; }
		string RoleName { get; set; }
		string RoleDescription { get; set; }
		bool IsDeleted { get; }
	}

	/// <summary>
	/// The record a page of 005's SortableFileList2 continues from.
	/// </summary>
	public interface StorageContext2
	{
	}

	/// <summary>
	/// A catalogued entry as the entry queries (005's EntryQueryView, FileListView8) sort and filter it and
	/// the file system view model (FileSystemViewModel) shows and edits it, under
	/// the names the filter language pairs with the columns: the folder entry's DisplayOrder (__2045281002),
	/// EntryLabel (_860114865), LastVisit (_380215588), SchemaUri (_1800041906), TimeOfStay (_2055796050),
	/// TotalBytes (_1368088964) and Score, and the file's FileSize (__446967716), FileExt (__1301504490) and
	/// HasBackup (_1216886533).
	/// </summary>
	public interface DataSource : INotifyPropertyChanged
	{
		string Key { get; }
		string Code { get; }
		bool IsDeleted { get; }
		Nullable<double> Score { get; set; }
		int __2045281002 { get; }
		string _860114865 { get; }
		Nullable<DateTime> _380215588 { get; }
		string _1800041906 { get; }
		Nullable<long> _2055796050 { get; }
		Nullable<long> _1368088964 { get; }
		long __446967716 { get; }
		string __1301504490 { get; }
		Nullable<bool> _1216886533 { get; }
		string Id { get; }
		string ItemId { get; }
		string Name { get; set; }
		string Caption { get; set; }
		string Path { get; set; }
		string Owner { get; set; }
		string Description { get; set; }
		string Description2 { get; set; }
		string Comment { get; set; }
		string Subject { get; set; }
		int Rank { get; set; }
		Nullable<DateTime> Modified { get; set; }
		Nullable<long> Length { get; set; }
		Nullable<long> AllocatedSize { get; set; }
		bool IsCached { get; set; }
		bool NeedsRefresh { get; set; }
		bool NeedsReload { get; set; }
		bool IsAvailable { get; set; }
	}

	/// <summary>
	/// An application entry as the change lists (005's FileChangeWrapper, FileItem13, FileListPanel) show and
	/// sort it: its texts, its application key and the keys it is sorted by; the lists' item views write its
	/// key and texts back.
	/// </summary>
	public interface FileChangeItem : INotifyPropertyChanged
	{
		string ID { get; set; }
		string Key { get; }
		string Name { get; set; }
		string Title { get; set; }
		string Subtitle { get; set; }
		string Description { get; set; }
		string Comment { get; set; }
		string Extra { get; set; }
		string Category { get; set; }
		string Publisher { get; set; }
		string Version { get; set; }
		string AppEdition { get; }
		string AppVersion { get; }
		string ApplID { get; }
		string TaskKey { get; }
		string SortKey { get; }
		string SecondarySortKey { get; }
		string FieldValue { get; }
		string PathValue { get; }
		string __1507389540 { get; }
		string _611387507 { get; }
		string Id { get; }
		string ItemId { get; }
		bool IsDeleted { get; }
		bool IsCached { get; }
		bool NeedsRefresh { get; }
		bool NeedsReload { get; }
		ChangeKind Kind { get; }
	}
}
