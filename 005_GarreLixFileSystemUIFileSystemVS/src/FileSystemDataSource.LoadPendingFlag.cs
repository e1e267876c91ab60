namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemDataSource
	{
		/// <summary>
		/// IsModified under the name its options view (ItemOptionsView) clears once it has taken the record's
		/// values, as the source clears IsModified after its own views have taken them.
		/// </summary>
		public bool IsLoadPending { get { return IsModified; } set { IsModified = value; } }
	}
}
