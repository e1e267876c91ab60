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
			// The child set of the step's kind among the sets the node shows (Nodes): the shell's paths start at its
			// root set's first item, a Home node, which shows all its sets (its roots and the security stores).
			DispatchedOperation set = Nodes.OfType<DispatchedOperation>().FirstOrDefault(d => d.Kind == step.Kind);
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
