namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;

	/// <summary>
	/// The application's handler rows in the forms its change lists page them (005's FileChangeWrapper and
	/// FileItem13 hand them to views typed on these records): its audio handlers as DataRecord3, its image
	/// handlers as FileRecord2, its video handlers as FileRecord28, its web-url handlers as DirectoryRecord, its
	/// library handlers as FileRecord11 and, for the wrapper's executable list, its executable handlers as
	/// ApplicationEntry. The image, video, library and executable rows are the rows of their handler table whose
	/// ApplicationID is the application's ApplID (associations); DataRecord3 and DirectoryRecord map
	/// their key columns on a base above their [Table] root, so no association can read them: their lists are
	/// held in memory, filled while empty with the columns of the application's handler rows (Steps, Rules), so
	/// that a list the view cleared is filled again on its next read. Each list stands under both names its
	/// views read it by.
	/// </summary>
	public partial class FileRecord8
	{
		private EntitySet<DataRecord3> audioHandlerRows = new EntitySet<DataRecord3>();
		private EntitySet<FileRecord28> videoHandlerRows = new EntitySet<FileRecord28>();
		private EntitySet<DirectoryRecord> webUrlHandlerRows = new EntitySet<DirectoryRecord>();
		private EntitySet<ApplicationEntry> executableHandlerRows = new EntitySet<ApplicationEntry>();
		private EntitySet<FileRecord2> imageHandlerRows = new EntitySet<FileRecord2>();
		private EntitySet<FileRecord11> libraryHandlerRows = new EntitySet<FileRecord11>();

		public EntitySet<DataRecord3> FileCustomAudioHandlers
		{
			get
			{
				if (audioHandlerRows.Count == 0)
					foreach (FileCustomAudioHandler2 handler in Steps)
						audioHandlerRows.Add(new DataRecord3 { __189434894 = handler.ApplicationId, __390303800 = handler.FileId, __1486825202 = handler.AssocWeight, __433524127 = handler.CmdLineParameters, _889596124 = handler.RunAsAdmin, FileNode = this });
				return audioHandlerRows;
			}
			set { audioHandlerRows.Assign(value); }
		}
		public EntitySet<DataRecord3> AudioHandlers { get { return FileCustomAudioHandlers; } set { FileCustomAudioHandlers = value; } }

		[Association(Name = "FileRecord8_FileRecord28", Storage = "videoHandlerRows", ThisKey = "ApplId", OtherKey = "ApplicationId")]
		public EntitySet<FileRecord28> FileCustomVideoHandlers { get { return videoHandlerRows; } set { videoHandlerRows.Assign(value); } }
		public EntitySet<FileRecord28> VideoHandlers { get { return FileCustomVideoHandlers; } set { FileCustomVideoHandlers = value; } }

		public EntitySet<DirectoryRecord> FileCustomWebUrlHandlers
		{
			get
			{
				if (webUrlHandlerRows.Count == 0)
					foreach (WebUrlHandler handler in Rules)
						webUrlHandlerRows.Add(new DirectoryRecord { ApplicationId = handler.ApplicationId, FileId = handler.FileId, AssocWeight = handler.AssocWeight, CmdLineParameters = handler.CmdLineParameters, RunAsAdmin = handler.RunAsAdmin });
				return webUrlHandlerRows;
			}
			set { webUrlHandlerRows.Assign(value); }
		}
		public EntitySet<DirectoryRecord> WebUrlHandlers { get { return FileCustomWebUrlHandlers; } set { FileCustomWebUrlHandlers = value; } }

		[Association(Name = "FileRecord8_ApplicationEntry", Storage = "executableHandlerRows", ThisKey = "ApplId", OtherKey = "Name2")]
		public EntitySet<ApplicationEntry> FileExecutableHandlers { get { return executableHandlerRows; } set { executableHandlerRows.Assign(value); } }

		[Association(Name = "FileRecord8_FileRecord2", Storage = "imageHandlerRows", ThisKey = "ApplId", OtherKey = "ApplicationId")]
		public EntitySet<FileRecord2> FileCustomImageHandlers { get { return imageHandlerRows; } set { imageHandlerRows.Assign(value); } }
		public EntitySet<FileRecord2> ImageHandlers { get { return FileCustomImageHandlers; } set { FileCustomImageHandlers = value; } }

		[Association(Name = "FileRecord8_FileRecord11", Storage = "libraryHandlerRows", ThisKey = "ApplId", OtherKey = "ApplicationID")]
		public EntitySet<FileRecord11> FileLibraryHandlers { get { return libraryHandlerRows; } set { libraryHandlerRows.Assign(value); } }
		public EntitySet<FileRecord11> LibraryHandlers { get { return FileLibraryHandlers; } set { FileLibraryHandlers = value; } }
	}
}
