namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.ComponentModel;
	using System.Data.Linq;

	// The UI layer's (005) names for records that it only reads through them: records of other tables and of
	// both layouts (FileEntry8, FileRecord16, FolderItem2 ...) are handed around as them, so each is the shape the
	// views read, as StorageContext and FileChangeItem are, and the records implement it.

	/// <summary>
	/// The folder entry records (FolderEntry2) as the shell item catalog and the tree items read them; the
	/// catalog's keyed query sorts them by their id (__390303800), and its second column (MetaInfo) is the
	/// entry's title (__423359324), the one its tree item shows.
	/// </summary>
	public interface LinkEntity : INotifyPropertyChanged
	{
		string Key { get; }
		string __390303800 { get; }
		string __423359324 { get; }
		string Label { get; set; }
		bool IsDeferred { get; set; }
		bool IsHidden { get; set; }
		bool IsPinned { get; set; }
		bool NeedsReload { get; set; }
	}

	/// <summary>
	/// Join: LinkEntity is FolderEntry2.
	/// </summary>
	public partial class FolderEntry2 : LinkEntity
	{
	}

	/// <summary>
	/// A catalogued file (FileEntry8's image row) as its item view model shows and edits it.
	/// </summary>
	public interface ShareEntity : INotifyPropertyChanged
	{
		string FileName { get; set; }
		string Extension { get; set; }
		string Location { get; set; }
		string Label { get; set; }
		string Caption { get; set; }
		string Summary { get; set; }
		string Keywords { get; set; }
		string Comment { get; set; }
		string SecondaryKey { get; set; }
		Nullable<double> Size { get; set; }
		Nullable<double> Width { get; set; }
		Nullable<double> Height { get; set; }
		Binary Thumbnail { get; set; }
	}

	/// <summary>
	/// A browseable file entry (FileEntry18) as the share entry views key and refresh it, and as the file
	/// browser's queries (005's FileBrowserViewModel) find and order it: its Label (the key it is found by),
	/// its deleted flag _52993035 and its ContentUri __411199474; and its pin mark, by which the file browser
	/// keeps one item a key.
	/// </summary>
	public interface ShareInfoB : INotifyPropertyChanged
	{
		string Key { get; }
		string FileID { get; set; }
		string __390303800 { get; }
		bool IsUpdatingFromView { get; }
		bool NeedsRefresh { get; set; }
		bool IsPinned { get; }
		string Label { get; }
		bool _52993035 { get; }
		string __411199474 { get; }
	}

	/// <summary>
	/// An access record (FileItem2, FolderItem2) as the folder nodes of the access security view show it, and
	/// its columns under the names the access sources' filters give them (AccessorID __786262904, GlobalID
	/// __477368715, ContainerID _1462804541, ControlType _1400332094, IsDataRecovered __538537694, TokenName
	/// __1804580148, KeyData _557062667, SessionState _1578177539, UserNote __429632376).
	/// </summary>
	public interface DataRecord8 : INotifyPropertyChanged
	{
		string Key { get; }
		string Name { get; set; }
		string Label { get; set; }
		string Description { get; set; }
		string Comment { get; set; }
		string Reference { get; set; }
		string Code { get; set; }
		string Title { get; set; }
		string Subtitle { get; set; }
		string Note { get; set; }
		Binary Payload { get; set; }
		string _1903819935 { get; }
		bool IsEnabled { get; set; }
		bool IsPinned { get; }
		bool IsDeleted { get; }
		string __786262904 { get; }
		string __477368715 { get; }
		string _1462804541 { get; }
		string _1400332094 { get; }
		bool __538537694 { get; }
		string __1804580148 { get; }
		Binary _557062667 { get; }
		string _1578177539 { get; }
		string __429632376 { get; }
	}

	/// <summary>
	/// A printer node's record (FileRecord19, FolderRecord): its key, label and caption.
	/// </summary>
	public interface PrinterRecord : INotifyPropertyChanged
	{
		string PrinterKey { get; }
		string _1529132875 { get; set; }
		string __347377997 { get; set; }
		bool IsStale { get; set; }
		bool NeedsRefresh { get; }
	}

	/// <summary>
	/// A volume record (FileRecord21) as the site pager's items take it.
	/// </summary>
	public interface VolumeInfo
	{
	}

	/// <summary>
	/// A folder entry grant (FileRecord4, AssocRecord) as the page change view shows and edits it.
	/// </summary>
	public interface PageRecord : INotifyPropertyChanged
	{
		string Name { get; set; }
		string DisplayPath { get; set; }
		string Location { get; set; }
		string Comment { get; set; }
		bool IsSelected { get; set; }
	}

	/// <summary>
	/// An executable handler row (FileRecord16, ApplicationEntry) as the file entry models read it: the
	/// application criteria name its columns Name2, Label, Path2, Size and IsSelected; AppId and FileId are the
	/// keys the models file it under.
	/// </summary>
	public interface DataRecord2 : INotifyPropertyChanged
	{
		string Name2 { get; set; }
		string Label { get; set; }
		string Path2 { get; set; }
		Nullable<double> Size { get; set; }
		Nullable<bool> IsSelected { get; set; }
		string AppId { get; }
		string FileId { get; }
		bool IsPinned { get; }
	}
}
