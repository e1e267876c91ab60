namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;

	/// <summary>
	/// The application's handler rows in the forms its change lists page them (005's FileChangeWrapper and
	/// FileItem13 hand them to views typed on these records): its audio handlers as DataRecord3, its video
	/// handlers as FileRecord28, its web-url handlers as DirectoryRecord and, for the wrapper's executable list,
	/// its executable handlers as ApplicationEntry. The video and executable rows are the rows of their handler
	/// table whose ApplicationID is the application's ApplID (associations); DataRecord3 and DirectoryRecord map
	/// their key columns on a base above their [Table] root, so no association can read them, and their lists
	/// are held in memory as ApplicationRecord holds its own. Each list stands under both names its views read
	/// it by.
	/// </summary>
	public partial class FileRecord8
	{
		private EntitySet<DataRecord3> audioHandlerRows = new EntitySet<DataRecord3>();
		private EntitySet<FileRecord28> videoHandlerRows = new EntitySet<FileRecord28>();
		private EntitySet<DirectoryRecord> webUrlHandlerRows = new EntitySet<DirectoryRecord>();
		private EntitySet<ApplicationEntry> executableHandlerRows = new EntitySet<ApplicationEntry>();

		public EntitySet<DataRecord3> FileCustomAudioHandlers { get { return audioHandlerRows; } set { audioHandlerRows.Assign(value); } }
		public EntitySet<DataRecord3> AudioHandlers { get { return FileCustomAudioHandlers; } set { FileCustomAudioHandlers = value; } }

		[Association(Name = "FileRecord8_FileRecord28", Storage = "videoHandlerRows", ThisKey = "ApplId", OtherKey = "ApplicationId")]
		public EntitySet<FileRecord28> FileCustomVideoHandlers { get { return videoHandlerRows; } set { videoHandlerRows.Assign(value); } }
		public EntitySet<FileRecord28> VideoHandlers { get { return FileCustomVideoHandlers; } set { FileCustomVideoHandlers = value; } }

		public EntitySet<DirectoryRecord> FileCustomWebUrlHandlers { get { return webUrlHandlerRows; } set { webUrlHandlerRows.Assign(value); } }
		public EntitySet<DirectoryRecord> WebUrlHandlers { get { return FileCustomWebUrlHandlers; } set { FileCustomWebUrlHandlers = value; } }

		[Association(Name = "FileRecord8_ApplicationEntry", Storage = "executableHandlerRows", ThisKey = "ApplId", OtherKey = "Name2")]
		public EntitySet<ApplicationEntry> FileExecutableHandlers { get { return executableHandlerRows; } set { executableHandlerRows.Assign(value); } }
	}
}
