using System;

namespace GarreLix.FileSystem.VShell.Models
{
	public abstract partial class TreeNodeBase
	{
		/// <summary>
		/// The node's selection as the node tree reads it: the set the node is listed in (Kind) and the node.
		/// </summary>
		public NodeSelectionEventArgs SelectionArgs
		{
			get
			{
				NodeSelectionEventArgs args = new NodeSelectionEventArgs();
				args.Kind = ParentKey == null ? null : ParentKey.Parent as DispatchedOperation;
				args.Node = this as VShellNode;
				return args;
			}
		}

		partial void OnSelected()
		{
			DispatchedOperation set = ParentKey == null ? null : ParentKey.Parent as DispatchedOperation;
			if (set != null)
				set.RaiseCompleted(this);
		}
	}

	public partial class DispatchedOperation
	{
		/// <summary>
		/// Run when a node of the set is chosen (selected), with the node as the origin (the node tree hooks it
		/// on the set it is pressed on, to report the node chosen).
		/// </summary>
		public Action<NodeMoveEventArgs> Completed { get; set; }

		internal void RaiseCompleted(TreeNodeBase node)
		{
			if (Completed == null) return;
			NodeMoveEventArgs args = new NodeMoveEventArgs();
			args.OriginNode = node;
			Completed(args);
		}
	}
}
