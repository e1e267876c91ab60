using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView8
	{
		public abstract partial class FileQueryBase<TItem>
		{
			/// <summary>
			/// The record under key, as FolderListingItem finds its record again (FindRecord by label).
			/// </summary>
			public IFileEntry EntityDataSelect(string key)
			{
				return FindRecord(key);
			}
		}
	}
}
