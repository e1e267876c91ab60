using GarreLix.FileSystem.VShell;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of a file's notes node.
	/// </summary>
	public class MessageTag : NodeTag
	{
		public TagNotification Notification { get; set; }
	}
}
