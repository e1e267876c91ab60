using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
	public abstract partial class TreeNodeBase
	{
		/// <summary>The node's kind, under the name the registration editor (DataAppRegistration) reads it by.</summary>
		public NodeKind MyObjectType { get { return Kind; } }
	}
}
