using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The views whose queries name their query base through the view (FileListView12.FileQueryBase,
	// FileColumns.QueryBase ...) but hold none of their own: theirs is the shared one.
	public partial class FileListView4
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

	public partial class FileSystemVShellView
	{
		public abstract partial class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
		}
	}

	public partial class FileQueryView
	{
		public abstract partial class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
		}
	}

	public partial class FileListView6
	{
		public abstract class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
		}
	}

	public partial class FileColumns
	{
		public abstract partial class QueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.QueryBase<ItemType> where ItemType : IFileEntry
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
