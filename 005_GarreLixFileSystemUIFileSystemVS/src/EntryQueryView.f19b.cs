namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The column build that the note page's and the folder link view's sort steps ask of the entries' view
	/// before they read its SortedItems (BuildColumns, LoadEntries). The view pairs no column with its
	/// entity sources (EntryQueryView.Document.cs), so the build makes no column node and the steps find no
	/// further keys to offer.
	/// </summary>
	public partial class EntryQueryView
	{
		public void BuildColumns(bool rebuild)
		{
		}

		public void LoadEntries(bool rebuild)
		{
			BuildColumns(rebuild);
		}
	}
}
