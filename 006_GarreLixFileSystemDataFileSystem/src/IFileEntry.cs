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
		string __1325259344 { get; }
		long __446967716 { get; }
		string __1301504490 { get; }
		string _1826570197 { get; }
		int __1911286021 { get; }
		Nullable<bool> _1216886533 { get; }
		Nullable<bool> __945901087 { get; }
		Nullable<bool> _226531243 { get; }
		Nullable<bool> _1349288798 { get; }
		Nullable<bool> _1614066864 { get; }
		Nullable<bool> __834638788 { get; }
		Nullable<bool> __1149270320 { get; }
		Nullable<bool> _1906627346 { get; }
		Nullable<DateTime> CreationTime { get; }
		Nullable<DateTime> LastWriteTime { get; }
		Nullable<DateTime> ModifyingTime { get; }
		Nullable<DateTime> DateModified { get; }
		Nullable<DateTime> LastAccessTime { get; }
		Nullable<DateTime> DateTimeAccessed { get; }
		Nullable<DateTime> AccessDate { get; }
		long FileSizeByte { get; }
		Nullable<bool> IsFolder { get; }
		string ItemName { get; }
		Nullable<bool> Starred { get; }
		Nullable<bool> IsStarred { get; }
		Nullable<DateTime> EntryDate { get; }
		Nullable<DateTime> ItemDate { get; }
		Nullable<DateTime> SortDate { get; }
		Nullable<DateTime> AltSortDate { get; }
		Nullable<DateTime> ChannelDate { get; }
		bool Flag { get; }
		Nullable<bool> FirstFlag { get; }
		Nullable<bool> SecondFlag { get; }
		Nullable<bool> FlagValue { get; }
		Nullable<bool> FlagProperty { get; }
		Nullable<bool> Flagged { get; }
		Nullable<bool> IsFlagged { get; }
		Nullable<bool> NullableFlag { get; }
		Nullable<bool> OptionalFlag { get; }
		Nullable<bool> StateValue { get; }
		Nullable<bool> Filtered { get; }
		Nullable<bool> Disabled { get; }
		Nullable<bool> DeletedProperty { get; }
		Nullable<bool> IsUser { get; }
		Nullable<bool> NotVariableWorkingDirectory { get; }
		Nullable<int> IntegerValue { get; }
		Nullable<int> BitRate { get; }
		Nullable<long> LongValue { get; }
		Nullable<long> TAMANOPLANTILLA { get; }
		string StringValue { get; }
		string TextValue { get; }
		string TertiaryProperty { get; }
		string FilesDataVersion { get; }
		string PLANTILLA { get; }
		string NOMBREPLANTILLA { get; }
		string Name { get; }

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
		Nullable<bool> FileFlag { get; }
		Nullable<bool> BoolFlag { get; }
		Nullable<DateTime> FileDate { get; }
		string Owner { get; set; }
		string Checksum { get; set; }
	}
}
