using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// A set of a shell node (one of its Nodes): 005's grouped record set (_2130225802, what 007's API.LoadSet
	/// returns) with the shell's own kind of the set (Kind, a NodeKind, not the set's entity kind), the kind of
	/// source its items come from (SourceKind), its location text (the path or name it was read for) and the node
	/// it belongs to (Owner, held weakly).
	/// </summary>
	public class DataNode : _2130225802
	{
		WeakReference _ownerRef = null;
		readonly ObservableCollection<TreeNodeBase> _items = new ObservableCollection<TreeNodeBase>();

		public DataNode()
		{
		}

		public DataNode(NodeKind kind, NodeKind sourceKind, string location)
		{
			Kind = kind;
			SourceKind = sourceKind;
			Location = location;
		}

		public new NodeKind Kind { get; set; }

		/// <summary>
		/// The set's nodes, over all its pages (the page host's untyped Items stay for its own notifications).
		/// </summary>
		public new ObservableCollection<TreeNodeBase> Items { get { return _items; } }

		public new NodeKind SourceKind { get; set; }

		/// <summary>
		/// The kind the set's child-kind choices are kept under (VirtualShellManager.ChildrenByKey): its kind.
		/// </summary>
		public NodeKind Key { get { return Kind; } }

		/// <summary>
		/// The set's kind, under the names the registrations control and the node tree read it by.
		/// </summary>
		public NodeKind MyObjectType { get { return Kind; } }

		public NodeKind NodeKind { get { return Kind; } }

		public string Location { get; set; }

		/// <summary>
		/// The name shown for the set; its own name unless one is given.
		/// </summary>
		public string DisplayName
		{
			get { return _displayName ?? Name; }
			set { _displayName = value; }
		}
		string _displayName = null;

		/// <summary>
		/// Reads the set's nodes on dispatcher and calls callback with the set (weakly) as the result's state. A
		/// plain set holds what it was made with, so it calls back at once; a dispatched set reads itself.
		/// </summary>
		public virtual IAsyncResult LoadChildrenAsync(Dispatcher dispatcher, AsyncCallback callback)
		{
			CompletedAsyncResult result = new CompletedAsyncResult();
			result.AsyncState = new WeakReference(this);
			if (callback != null)
				callback(result);
			return result;
		}

		public TreeNodeBase Owner
		{
			get { return _ownerRef == null ? null : _ownerRef.Target as TreeNodeBase; }
			set { _ownerRef = value == null ? null : new WeakReference(value); }
		}
	}
}
