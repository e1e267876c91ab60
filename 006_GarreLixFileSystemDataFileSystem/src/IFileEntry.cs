using System;
using System.ComponentModel;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A catalogued file as the UI layer's queries (005) constrain on it, sort it and filter it: the
	/// members that they read and that the entity base FileRecordBase2 (FileNode ...) carries. The FileNode
	/// columns are read under their column names and under the names the filter language pairs with them.
	/// </summary>
	public interface IFileEntry : INotifyPropertyChanged
	{
		string FileName { get; }
		long FileSize { get; }
		bool IsReadOnly { get; }
		Nullable<bool> IsHidden { get; }
		Nullable<bool> IsSystem { get; }
		Nullable<bool> IsArchived { get; }
		Nullable<bool> IsPinned { get; }
		Nullable<bool> IsEncrypted { get; }
		bool IsFavorite { get; }
		Nullable<bool> IsShared { get; }
		Nullable<bool> IsCompressed { get; }
		Nullable<bool> IsVerified { get; }
		bool IsDeleted { get; }
		Nullable<DateTime> CreatedOn { get; }
		Nullable<DateTime> ModifiedDate { get; }
		Nullable<DateTime> AccessedDate { get; }
		string Label { get; }

		string Key { get; }
		string __390303800 { get; }
		string Caption { get; }
		string DisplayName { get; }
		string FileExt { get; }
		string MimeType { get; }
		long Size { get; }
		Nullable<long> Length { get; }
		int SortKey { get; }
		bool _1278711427 { get; }
		Nullable<bool> HasBackup { get; }
		Nullable<bool> IsUptodate { get; }
		Nullable<bool> IsDirectory { get; }
		Nullable<bool> __1539410377 { get; }
		Nullable<bool> ArchiveProperty { get; }
		Nullable<bool> CompressedProperty { get; }
		Nullable<bool> DeviceProperty { get; }
		Nullable<bool> __1455719150 { get; }
		Nullable<bool> IsNormal { get; }
		Nullable<bool> __1947635438 { get; }
		Nullable<bool> IsNotContentIndexed { get; }
		Nullable<bool> __208263238 { get; }
		Nullable<bool> IsOffline { get; }
		Nullable<bool> _575200213 { get; }
		Nullable<bool> IsReparsePoint { get; }
		Nullable<bool> _685334087 { get; }
		Nullable<bool> IsSparseFile { get; }
		Nullable<bool> _258222084 { get; }
		Nullable<bool> IsTemporary { get; }
		Nullable<DateTime> CreateTime { get; }
		Nullable<DateTime> FirstDate { get; }
		Nullable<DateTime> __1124629653 { get; }
		Nullable<DateTime> LastAccess { get; }
		Nullable<DateTime> __2089201813 { get; }
		Nullable<long> LastStay { get; }
		Nullable<long> __1918805074 { get; }
		Nullable<DateTime> LastVisit { get; }
		Nullable<DateTime> _380215588 { get; }
		Nullable<DateTime> LastWrite { get; }
		Nullable<DateTime> UpdatedOn { get; }
		Nullable<DateTime> _1879829469 { get; }

		bool IsSelected { get; }
		bool IsExpanded { get; }
		Nullable<bool> IsMarked { get; }
		bool FlagEnabled { get; }
		Nullable<bool> StarredProperty { get; }
		Nullable<bool> PrimaryFlag { get; }
		Nullable<bool> SecondaryFlag { get; }
		Nullable<bool> TertiaryFlag { get; }
		Nullable<bool> ThirdFlag { get; }
		Nullable<bool> FourthFlag { get; }
	}
}
