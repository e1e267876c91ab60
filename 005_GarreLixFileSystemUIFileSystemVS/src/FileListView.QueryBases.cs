using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The queries of FileListView4, FileListView6 and FileListView12 name their base FileQueryBase, those of
	// FileListView15 QueryBase, sometimes under the view and sometimes bare; the four views hold no such class.
	// Each is the part's shared query base under the view's name.

	public partial class FileListView4
	{
		public abstract class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
		}
	}

	public partial class FileListView6
	{
		public abstract class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
		}
	}

	public partial class FileListView12
	{
		public abstract class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
		}
	}

	public partial class FileListView15
	{
		public abstract class QueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.QueryBase<ItemType> where ItemType : IFileEntry
		{
		}
	}
}
