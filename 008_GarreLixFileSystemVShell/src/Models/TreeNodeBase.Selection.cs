using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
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

		/// <summary>
		/// A shell node lists the nodes of its child sets, as they are read, as its child nodes (VShellNode.ChildNodes).
		/// </summary>
		partial void OnNodesMade(ObservableCollection<DataNode> nodes)
		{
			VShellNode shell = this as VShellNode;
			if (shell == null) return;
			ObservableCollection<VShellNode> children = new ObservableCollection<VShellNode>();
			foreach (DataNode set in nodes)
			{
				foreach (VShellNode node in set.Items.OfType<VShellNode>())
					children.Add(node);
				set.Items.CollectionChanged += (sender, e) => Mirror(children, nodes, e);
			}
			shell.ChildNodes = children;
		}

		internal static void Mirror(ObservableCollection<VShellNode> children, ObservableCollection<DataNode> sets, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				children.Clear();
				foreach (VShellNode node in sets.SelectMany(d => d.Items).OfType<VShellNode>())
					children.Add(node);
				return;
			}
			if (e.OldItems != null)
				foreach (VShellNode node in e.OldItems.OfType<VShellNode>())
					children.Remove(node);
			if (e.NewItems != null)
				foreach (VShellNode node in e.NewItems.OfType<VShellNode>())
					children.Add(node);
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
		public Action<NodeMoveEventArgs> Completed { get { return (Action<NodeMoveEventArgs>)completed; } set { completed = value; } }

		// Kept as a plain delegate: a field typed on the routed-event arguments (PresentationCore) would stop the set
		// from loading where WPF's presentation assemblies are missing (the node model's tests under Mono).
		Delegate completed;

		ObservableCollection<VShellNode> _childNodes = null;

		/// <summary>
		/// The set's shell nodes, kept in step with its nodes, under the names the dialogs and controls read them by.
		/// </summary>
		public ObservableCollection<VShellNode> ChildNodes
		{
			get
			{
				if (_childNodes == null)
				{
					ObservableCollection<VShellNode> children = new ObservableCollection<VShellNode>(Items.OfType<VShellNode>());
					ObservableCollection<DataNode> sets = new ObservableCollection<DataNode> { this };
					Items.CollectionChanged += (sender, e) => TreeNodeBase.Mirror(children, sets, e);
					_childNodes = children;
				}
				return _childNodes;
			}
		}

		public ObservableCollection<VShellNode> Children
		{
			get { return ChildNodes; }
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
