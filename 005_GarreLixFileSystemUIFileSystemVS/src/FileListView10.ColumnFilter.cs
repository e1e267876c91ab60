namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView10
	{
		/// <summary>
		/// The query the list items keep to find their record again (its FindRecord is in FileListView10.cs);
		/// every query is one (QueryFilterTest). Declared here with its base as well, so that the query bases,
		/// which build before the view does, can derive from it.
		/// </summary>
		public abstract partial class ColumnFilter : IQueryCopy
		{
		}
	}
}
