using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// FileListView15's item view over a FileItem record (SortableItemList15's items, the CommitHandler's
	/// item): its page, its record, and what its page chooses, sorts and calls it by: the stored and live
	/// flags (IsPrimary, IsShared), the record's key (EntryId, the FileID column, its row id), and the hooks for
	/// entering a view, leaving the list and rebinding from the record (OnAttached, OnDetached, Refresh).
	/// A TempItem, as FileListView9.CreateItem makes it for a FileItem record.
	/// </summary>
	public partial class FileEntry10 : TempItem
	{
		public FileEntry10()
		{
		}

		public FileEntry10(IFileEntry entity) : base(entity)
		{
		}

		public new SortableItemList15 page { get; set; }
		public Data.FileSystemVShellDB.FileItem Entity { get { return DataContext as Data.FileSystemVShellDB.FileItem; } }

		public bool __1267499714 { get { return IsPrimary; } }
		public bool _1103362735 { get { return IsShared; } }
		public string __390303800 { get { return EntryId; } }
		public string RowId { get { return EntryId; } }

		public void _1760415547() { OnAttached(); }
		public void _1022521303() { OnDetached(); }
		public void _2118510386() { Refresh(); }
	}
}
