using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileFilterCatalog
	{
		/// <summary>
		/// The folder items (FileSystemDataSource and its binders) find their record by key through the
		/// catalog's filter under these names (issue 17); it is GetFilterTerm.
		/// </summary>
		public abstract partial class ColumnFilterBase
		{
			public FileRecord18 LoadRecord(string key) { return GetFilterTerm(key); }
			public FileRecord18 LoadFileRecord(string key) { return GetFilterTerm(key); }
			public FileRecord18 FindRecord(string key) { return GetFilterTerm(key); }
		}
	}
}
