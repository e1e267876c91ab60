namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The library handler row as 005 keeps it before the hub is initialized (005 names it AuditRecord): the
	/// nodes its wrappers found for it, the file node by FileId (FileNode, CurrentFileNode) and the
	/// application node by ApplicationId (CurrentAppNode). No column holds them; ColumnDescriptor keeps its
	/// own (ApplicationRecord) nodes for the initialized hub.
	/// </summary>
	public partial class FileRecord11
	{
		private FileRecord8 fileNode;
		private FileRecord8 currentFileNode;
		private FolderEntry2 currentAppNode;

		public FileRecord8 FileNode { get { return this.fileNode; } set { if (this.fileNode != value) { this.SendPropertyChanging(); this.fileNode = value; this.SendPropertyChanged("FileNode"); } } }
		public FileRecord8 CurrentFileNode { get { return this.currentFileNode; } set { if (this.currentFileNode != value) { this.SendPropertyChanging(); this.currentFileNode = value; this.SendPropertyChanged("CurrentFileNode"); } } }
		public FolderEntry2 CurrentAppNode { get { return this.currentAppNode; } set { if (this.currentAppNode != value) { this.SendPropertyChanging(); this.currentAppNode = value; this.SendPropertyChanged("CurrentAppNode"); } } }
	}
}
