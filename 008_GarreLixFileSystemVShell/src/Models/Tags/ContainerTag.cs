using GarreLix.FileSystem.VShell;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of a folder's backup-files node: the container (the folder's tag) whose path the node reads.
	/// </summary>
	public class ContainerTag : NodeTag
	{
		public FolderContainer Container { get; set; }
	}
}
