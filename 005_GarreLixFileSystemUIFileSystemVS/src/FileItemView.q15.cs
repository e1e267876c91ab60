namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileItemView
	{
		/// <summary>
		/// The query the record was loaded from (Repository), under the name the derived items
		/// (ExecutableItem, FileRecord3) find their record again through.
		/// </summary>
		public FileListView10.ColumnFilter EntityLoader
		{
			get { return Repository; }
			set { Repository = value; }
		}
	}
}
