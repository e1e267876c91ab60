namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AppInfoGrid
	{
		/// <summary>
		/// The row of a label (FindRecord), under the name a store item's proxy is found by.
		/// </summary>
		public FileChangeRecord FindItem2(string label) { return FindRecord(label); }
	}
}
