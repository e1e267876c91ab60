using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemSyncView
	{
		// The lookups the record handlers build once and retarget on each pass: each tells the stored record
		// with the key of the record the pass is on.

		private sealed class ItemFinder
		{
			public ArchiveRecord Target;

			public bool Matches(ArchiveRecord d)
			{
				return d.EntityKey == Target.EntityKey;
			}
		}

		private sealed class FileLookup
		{
			public FileRecord16 Record;

			public bool Matches(FileRecord16 d)
			{
				return d.EntityKey == Record.EntityKey;
			}
		}

		private sealed class TaskLookup
		{
			public ColumnDescriptor Record;

			public bool Matches(ColumnDescriptor d)
			{
				return d.EntityKey == Record.EntityKey;
			}
		}
	}
}
