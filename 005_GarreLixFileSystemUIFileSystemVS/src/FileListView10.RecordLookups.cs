using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView10
	{
		/// <summary>
		/// The query an item view (FileItemView's EncryptedItem, FilterItem, ItemEntry, FileEntry4 ...) finds
		/// its record again through, as its ParentContextRef: the items name the lookup FindByKey and
		/// LoadEntity, FindRecord by the record's label.
		/// </summary>
		public abstract partial class ColumnFilter
		{
			public IFileEntry FindByKey(string key)
			{
				return FindRecord(key);
			}

			public IFileEntry LoadEntity(string key)
			{
				return FindRecord(key);
			}

			/// <summary>
			/// The record under key, as ExecutableItem finds its record again (FindRecord by label).
			/// </summary>
			public IFileEntry Load(string key)
			{
				return FindRecord(key);
			}
		}
	}
}
