using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView10
	{
		public abstract partial class ColumnFilter
		{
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
