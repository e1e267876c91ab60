namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A backup folder of a backup store host as the data providers (009) keep it: the prefix its dated
	/// backup directories start with (RootPrefix), its id as the backup entries name it (SourceId), and its
	/// change mark and provider.
	/// </summary>
	public partial class FolderItem
	{
		public bool IsModified { get; set; }
		public string NamePrefix { get { return RootPrefix; } set { RootPrefix = value; } }
		public string BackupFolderId { get { return SourceId; } set { SourceId = value; } }
		public SyncHandlerBase DataProvider { get; set; }
	}
}
