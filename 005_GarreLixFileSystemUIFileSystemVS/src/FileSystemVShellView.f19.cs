namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView
	{
		/// <summary>
		/// The page the hub's file item handler opens and adds to Rows (FileItemRoot.ActiveGroup): CurrentPage.
		/// </summary>
		public SortableListControl ActiveGroup { get { return CurrentPage; } set { CurrentPage = value; } }
	}
}
