using System;
using System.Collections.ObjectModel;
using System.Linq;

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
		static DispatchedOperation()
		{
			NodeFactory = (page, key) => new VShellNode(null, page, key);
		}

		/// <summary>
		/// Run when a node of the set is chosen (selected), with the node as the origin (the node tree hooks it
		/// on the set it is pressed on, to report the node chosen).
		/// </summary>
		public Action<NodeMoveEventArgs> Completed { get; set; }

		/// <summary>
		/// The set's shell nodes (as they are now), under the names the dialogs and controls read them by.
		/// </summary>
		public ObservableCollection<VShellNode> Children
		{
			get { return new ObservableCollection<VShellNode>(Items.OfType<VShellNode>()); }
		}

		public ObservableCollection<VShellNode> ChildNodes
		{
			get { return Children; }
		}

		internal void RaiseCompleted(TreeNodeBase node)
		{
			if (Completed == null) return;
			NodeMoveEventArgs args = new NodeMoveEventArgs();
			args.OriginNode = node;
			Completed(args);
		}
	}
}
