using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView10
	{
		/// <summary>
		/// ExecutableItem's wrappers find their record again through their EntityLoader under the name Load,
		/// by the key they kept (FindRecord).
		/// </summary>
		public abstract partial class ColumnFilter
		{
			public IFileEntry Load(string key)
			{
				return FindRecord(key);
			}
		}
	}
}
