namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// An executable handler (FileSys.FileExecutableHandler) as the data providers (009) sync it: the
	/// application file (Parent) registered for an application (Application), under the ids they key it by,
	/// with its weight and default mark.
	/// </summary>
	public partial class FileRecord16
	{
		public string FileID { get { return FileId; } set { FileId = value; } }
		public string ApplicationID { get { return ApplicationId; } set { ApplicationId = value; } }
		public int Weight { get { return (int)(AssocWeight ?? 0); } set { AssocWeight = value; } }
		public bool IsDefault { get; set; }
		public bool IsNewEntity { get; set; }
		public LookupResult Parent { get; set; }
		public AppEntry Application { get; set; }
	}
}
