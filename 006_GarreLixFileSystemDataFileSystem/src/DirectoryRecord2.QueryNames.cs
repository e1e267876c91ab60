namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The ExeParameters and MetaInfo columns under the names FileListView2's table query translates them by.
	/// </summary>
	public partial class DirectoryRecord2
	{
		public string ExeParameters { get { return this._1420770185; } set { this._1420770185 = value; } }
		public string MetaInfo { get { return this.__423359324; } set { this.__423359324 = value; } }
	}
}
