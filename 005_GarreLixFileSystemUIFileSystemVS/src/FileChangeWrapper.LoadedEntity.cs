namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The task node's record under the name the file items (FileItem.Relations.cs) read and link it by.
	/// </summary>
	public partial class FileChangeWrapper
	{
		public Data.FileSystemVShellDB.FileChangeItem LoadedEntity { get { return Entity; } set { Entity = value; } }
	}
}
