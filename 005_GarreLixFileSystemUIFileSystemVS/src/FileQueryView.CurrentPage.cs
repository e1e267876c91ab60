namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileQueryView
	{
		/// <summary>
		/// The page the hub's application record handler opens and adds to Pages (FileChanges.CurrentPage).
		/// </summary>
		public SortableGridModel CurrentPage { get; set; }
	}
}
