using GarreLix.FileSystem.VShell;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of a shared identity node: the identity it links to.
	/// </summary>
	public class IdentityLinkTag : NodeTag
	{
		public IdentityTag Identity { get; set; }
	}
}
