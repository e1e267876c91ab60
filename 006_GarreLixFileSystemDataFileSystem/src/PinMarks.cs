namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The pin mark that the sync view's loaders (005's FileSystemSyncView) read on the access roles and the folder
	// roots, as RecordBase carries it for the records (the browseable entries, FileEntry18, among them): a pinned
	// record keeps the one view item its key has, a reload rebinds that item instead of making a new one. No column
	// holds it.

	public partial class AccessRole
	{
		private bool isPinned;
		public bool IsPinned { get { return this.isPinned; } set { this.isPinned = value; } }
	}

	public partial class FolderRecord2
	{
		private bool isPinned;
		public bool IsPinned { get { return this.isPinned; } set { this.isPinned = value; } }
	}
}
