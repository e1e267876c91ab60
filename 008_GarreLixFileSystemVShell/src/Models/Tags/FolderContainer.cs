using GarreLix.FileSystem.VShell;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A container of files: the folder it is.
	/// </summary>
	public class FolderContainer
	{
		public FilePathTag Folder { get; set; }
	}
}
