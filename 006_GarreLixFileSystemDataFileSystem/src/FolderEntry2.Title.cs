namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The folder entry as its tree node (005's TreeItem) shows it: its title is the DisplayLabel column
	/// (Comment), and SyncTitle says whether the node keeps its title in step with the entry's.
	/// </summary>
	public partial class FolderEntry2
	{
		private bool syncTitle;

		public string Title { get { return this.Comment; } set { if (this.Comment != value) { this.Comment = value; this.SendPropertyChanged("Title"); } } }
		public bool SyncTitle { get { return this.syncTitle; } set { this.syncTitle = value; } }
	}
}
