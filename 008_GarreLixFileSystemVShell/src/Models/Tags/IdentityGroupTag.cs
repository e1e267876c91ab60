using GarreLix.FileSystem.VShell;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of an identity group node: the identity it groups under and the group's named item.
	/// </summary>
	public class IdentityGroupTag : NodeTag
	{
		public IdentityTag Identity { get; set; }
		public ItemInfoTag Group { get; set; }
	}
}
