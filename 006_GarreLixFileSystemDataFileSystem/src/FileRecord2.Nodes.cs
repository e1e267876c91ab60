namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The custom image handler row as 005 keeps it before the hub is initialized (005 names it FolderEntry):
	/// the nodes its wrappers found for it, the application node by ApplicationId (FileNode, FolderNode) and
	/// the shared file entry by FileId (ChildNode). No column holds them; FileEntry14 keeps its own nodes for
	/// the initialized hub.
	/// </summary>
	public partial class FileRecord2
	{
		private FileRecord8 fileNode;
		private FileRecord8 folderNode;
		private FileEntry8 childNode;

		public FileRecord8 FileNode { get { return this.fileNode; } set { if (this.fileNode != value) { this.SendPropertyChanging(); this.fileNode = value; this.SendPropertyChanged("FileNode"); } } }
		public FileRecord8 FolderNode { get { return this.folderNode; } set { if (this.folderNode != value) { this.SendPropertyChanging(); this.folderNode = value; this.SendPropertyChanged("FolderNode"); } } }
		public FileEntry8 ChildNode { get { return this.childNode; } set { if (this.childNode != value) { this.SendPropertyChanging(); this.childNode = value; this.SendPropertyChanged("ChildNode"); } } }
	}
}
