namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileItemView
	{
		/// <summary>
		/// The repository the item reloads its record from by key (Repository, also ParentContextRef), under
		/// the name FileRecord3's record getter loads through.
		/// </summary>
		public FileListView10.ColumnFilter EntityLoader
		{
			get { return Repository; }
			set { Repository = value; }
		}
	}
}
