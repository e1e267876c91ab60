namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The item's change flag under the name the file query (FileSystemQuery.LoadRecords) raises it by
	/// when its record changed: IsDirty, which also raises the shared IsGlobalDirty.
	/// </summary>
	public partial class FileItem15
	{
		public bool IsLoaded { get { return IsDirty; } set { IsDirty = value; } }
	}
}
