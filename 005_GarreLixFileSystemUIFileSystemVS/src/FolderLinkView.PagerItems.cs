namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The folder link view's record handlers (FileEntry11 and LegacyFolderRecord changes) build FileItem14
	/// items, the folder pager's items: the hub's link view hands them on to the hub's folder pager
	/// (ActiveView), which keeps and shows them (our choice).
	/// </summary>
	public partial class FolderLinkView
	{
		public void AddItems(FileItem14[] items)
		{
			FileSystemSyncView.ActiveView.AddItems(items);
		}

		public void ApplyItems(FileItem14[] items)
		{
			FileSystemSyncView.ActiveView.ApplyItems(items);
		}
	}
}
