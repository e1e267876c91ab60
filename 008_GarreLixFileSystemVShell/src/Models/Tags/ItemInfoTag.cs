using GarreLix.FileSystem.VShell;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of a node that shows a named item (the database manager's windows): the item.
	/// </summary>
	public class ItemInfoTag : NodeTag
	{
		public NamedItemInfo Info { get; set; }
	}
}
