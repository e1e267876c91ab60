namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The custom data handler row as 005 keeps it before the hub is initialized (005 names it FolderItem): the
	/// nodes its wrappers found for it, the file node by FileId (File; FileRecordViewModel calls it RecordNode)
	/// and the file id record by ApplicationId (FileIdRecord). No column holds them; FileRecord24 keeps its own
	/// (ApplicationRecord) nodes for the initialized hub.
	/// </summary>
	public partial class FileRecordSource
	{
		private FileRecord8 file;
		private FileIdOnlyRecord fileIdRecord;

		public FileRecord8 File { get { return this.file; } set { if (this.file != value) { this.OnPropertyChanging(); this.file = value; this.OnPropertyChanged("File"); } } }
		public FileRecord8 RecordNode { get { return this.File; } set { this.File = value; } }
		public FileIdOnlyRecord FileIdRecord { get { return this.fileIdRecord; } set { if (this.fileIdRecord != value) { this.OnPropertyChanging(); this.fileIdRecord = value; this.OnPropertyChanged("FileIdRecord"); } } }
	}
}
