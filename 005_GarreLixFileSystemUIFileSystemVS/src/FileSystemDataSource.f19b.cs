namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemDataSource
	{
		/// <summary>
		/// The item's changed flag (IsModified), under the name its record's flag view (ItemOptionsView)
		/// clears once it shows the record's values again.
		/// </summary>
		public bool IsLoadPending { get { return IsModified; } set { IsModified = value; } }
	}
}
