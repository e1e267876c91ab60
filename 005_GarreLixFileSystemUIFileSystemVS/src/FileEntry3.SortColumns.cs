namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What ItemListModel2 (ChainHost's library handler pages) reads on its items: the sort values of its
	/// columns 1 to 4 after the item's own Label (column 0), taken in the handler table's order (our
	/// reading): the FileID (Code), the weight (Size), the command line (Title) and the run-as-admin flag
	/// (IsActive); and Refresh, the rebind from its record that the page's RefreshAll asks for.
	/// </summary>
	public partial class FileEntry3
	{
		public string Code { get { return FileId; } }
		public double? Size { get { return Weight; } }
		public string Title { get { return Label; } }
		public bool? IsActive { get { return IsConfirmed; } }

		public void Refresh()
		{
			SetEntity(entity);
		}
	}
}
