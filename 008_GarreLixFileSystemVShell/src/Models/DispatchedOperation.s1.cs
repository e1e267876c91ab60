using System.Linq;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
	public partial class DispatchedOperation
	{
		/// <summary>
		/// A record that a refresh of the set (007's API.UpdateSet, e.g. VirtualShellManager.LoadVirtualFolders)
		/// no longer finds: the node that stands for it leaves the set (the nodes of the records it keeps stay,
		/// so that the shell's categories keep their nodes).
		/// </summary>
		public override void __977341206(__874940474 entry)
		{
			base.__977341206(entry);
			RootSetItem item = entry.__1583061360 as RootSetItem;
			object record = item != null && item._960416491 != null ? item._960416491 : entry.__1583061360;
			foreach (TreeNodeBase node in Items.Where(d => d.Item != null && Equals(d.Item.Source, record)).ToArray())
			{
				RemoveNode(Items, node);
				foreach (FolderEntry page in _entries)
					RemoveNode(page.Items, node);
				node.Dispose();
			}
		}

		/// <summary>
		/// Takes node out of nodes by reference, as a dependency object is compared (Mono's WindowsBase has no Equals for it).
		/// </summary>
		private static void RemoveNode(System.Collections.ObjectModel.Collection<TreeNodeBase> nodes, TreeNodeBase node)
		{
			for (int i = nodes.Count - 1; i >= 0; i--)
				if (ReferenceEquals(nodes[i], node)) nodes.RemoveAt(i);
		}

		/// <summary>
		/// A record that a refresh of the set found new gets its node, on the set's last page, when the set has
		/// been read (a set not read yet reads it with the others).
		/// </summary>
		public override void _251033870(__874940474 entry)
		{
			base._251033870(entry);
			if (IsPopulated)
				AddNode(_entries.Count > 0 ? _entries[_entries.Count - 1] : AddEntry(null), entry.__1583061360);
		}
	}
}
