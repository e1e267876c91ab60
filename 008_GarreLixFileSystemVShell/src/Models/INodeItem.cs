using System;
using System.Collections.Generic;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// What a shell node shows (TreeNodeBase.Item): a record tag over one source record of the data providers
	/// (FilePathTag, IdentityTag, NamedItemInfo ...), with its title and the nodes that show it (Views, held
	/// weakly: a node adds itself when it takes the item), so that a rename reaches every view of the item.
	/// An interface, as the nodes read their item as unrelated classes (tags, records, the folder tree's FileNode).
	/// </summary>
	public interface INodeItem
	{
		string Title { get; }
		object Source { get; }
		List<WeakReference> Views { get; }
	}
}
