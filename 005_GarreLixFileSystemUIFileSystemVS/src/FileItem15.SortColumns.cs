namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The listing columns ResultsNavigation sorts its results by. Our choice, over what the handler record
	/// holds: the file name is the file (FileId), the file type the application (ApplicationId), the size
	/// the weight (Score), the relative path the command line (Label) and the image flag the record's flag
	/// (IsFlagged).
	/// </summary>
	public partial class FileItem15
	{
		public string _filename { get { return FileId; } }
		public string FileType { get { return ApplicationId; } }
		public double? _fileSize_Actual { get { return Score; } }
		public string relativepath { get { return Label; } }
		public bool _isImage { get { return IsFlagged == true; } }
	}
}
