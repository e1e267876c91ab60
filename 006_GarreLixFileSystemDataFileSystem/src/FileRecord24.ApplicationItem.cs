namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The data file item ListItem2 finds for the custom data handler row by its ApplicationId (its Application
	/// node, a FileEntry5) and keeps on the row once the hub is initialized. The row's own Application is the
	/// mapped DataProcApplication association, so the link stands under another name (our choice); no column
	/// holds it.
	/// </summary>
	public partial class FileRecord24
	{
		private FileEntry5 applicationItemLink;

		public FileEntry5 ApplicationItem { get { return applicationItemLink; } set { if (applicationItemLink != value) { RaisePropertyChanging(); applicationItemLink = value; RaisePropertyChanged("ApplicationItem"); } } }
	}
}
