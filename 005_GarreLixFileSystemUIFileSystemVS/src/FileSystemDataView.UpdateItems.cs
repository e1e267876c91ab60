namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemDataView
	{
		/// <summary>
		/// Items of changed records, as the file list views hand them over (FileListView2, FileListView3,
		/// FileListPanel): indexed and passed on to the live pages, as NotifyItemsChanged does.
		/// </summary>
		public void UpdateItems(FileItem17[] items)
		{
			NotifyItemsChanged(items);
		}
	}
}
