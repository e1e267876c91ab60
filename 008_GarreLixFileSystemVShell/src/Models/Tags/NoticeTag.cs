using GarreLix.FileSystem.VShell;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of a folder's notes node.
	/// </summary>
	public class NoticeTag : NodeTag
	{
		public TagNotification Notification { get; set; }
	}
}
