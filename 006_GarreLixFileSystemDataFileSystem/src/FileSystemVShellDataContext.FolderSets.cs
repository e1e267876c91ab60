namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public partial class FileSystemVShellDataContext
	{
		/// <summary>The folders as a query source, of the kind each folder view takes (ContextFolders). The views read
		/// it where they named the context's Folders, which stays the RemoteSite bag (our choice of name).</summary>
		public ContextFolders FolderSets { get { return new ContextFolders(this); } }
	}
}
