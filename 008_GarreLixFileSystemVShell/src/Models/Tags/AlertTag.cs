using GarreLix.FileSystem.VShell;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of a backup folder's notes node.
	/// </summary>
	public class AlertTag : NodeTag
	{
		public TagNotification Notification { get; set; }
	}
}
