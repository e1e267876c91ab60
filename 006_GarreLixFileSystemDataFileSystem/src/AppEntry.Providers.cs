namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// An application entry as the data providers (009) fill it from the configuration: its extensions by
	/// kind ("default|audio|video"), the executable file the application runs from (LookupInfo, also
	/// read as Executable), the application file it was found under (Parent) and its provider.
	/// As ApplicationInfo it is keyed by its application id.
	/// </summary>
	public partial class AppEntry : ApplicationInfo
	{
		public bool IsModified { get; set; }
		public string FileExtensions { get { return Extensions; } set { Extensions = value; } }
		public LookupResult LookupInfo { get; set; }
		public LookupResult Executable { get { return LookupInfo; } set { LookupInfo = value; } }
		public LookupResult Parent { get; set; }
		public DataProviderBase2 DataProvider { get; set; }

		string ApplicationInfo.Id { get { return AppId; } set { AppId = value; } }
		string ApplicationInfo.ID { get { return AppId; } set { AppId = value; } }
		string ApplicationInfo._247287060 { get { return Name; } set { Name = value; } }
		string ApplicationInfo.__1507389540 { get { return Version; } set { Version = value; } }
		string ApplicationInfo._611387507 { get { return Edition; } set { Edition = value; } }
		string ApplicationInfo._421478588 { get { return Extensions; } set { Extensions = value; } }
	}
}
