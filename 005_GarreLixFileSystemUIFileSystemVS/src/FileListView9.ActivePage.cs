namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView9
	{
		/// <summary>
		/// The page the hub's record handlers open (PolicyTree.ActivePage): CurrentPage.
		/// </summary>
		public SortableItemList6 ActivePage { get { return CurrentPage; } set { CurrentPage = value; } }
	}
}
