using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.VShell.Models
{
	public abstract partial class TreeNodeBase
	{
		/// <summary>
		/// Follows path down from this node: each step goes into the node's child set of the step's kind and
		/// takes the first node of it that passes the step's test (a recursive step also looks through the nodes
		/// of that kind nested under the set's nodes). Sets not read yet are read on the way, and loaded tells
		/// whether any was. Gives the node the last step reaches, or null when a step finds none. Our choice for
		/// the flag's meaning: the callers only hand it in.
		/// </summary>
		public TreeNodeBase FindByPath(Queue<PathQueryStep> path, ref bool loaded)
		{
			TreeNodeBase current = this;
			while (current != null && path.Count > 0)
			{
				PathQueryStep step = path.Dequeue();
				current = current.FindInSet(step, ref loaded);
			}
			return current;
		}

		private TreeNodeBase FindInSet(PathQueryStep step, ref bool loaded)
		{
			if (!IsPopulated)
			{
				EnsureLoaded();
				loaded = true;
			}
			// Any child set of the step's kind, also one the sets a node shows (Nodes) leave out: a root node shows its
			// folders only, and the security stores hang under it (VirtualShellManager.ListSecurityStores reads them
			// from its AllNodes).
			DispatchedOperation set = _nodes.OfType<DispatchedOperation>().FirstOrDefault(d => d.Kind == step.Kind);
			if (set == null) return null;
			if (!set.IsPopulated)
			{
				set.Populate(null);
				loaded = true;
			}
			foreach (TreeNodeBase node in set.Items)
			{
				if (step.Match(node)) return node;
				if (step.Recursive)
				{
					TreeNodeBase nested = node.FindInSet(step, ref loaded);
					if (nested != null) return nested;
				}
			}
			return null;
		}
	}
}
