using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// The base of the shell's model nodes (VShellNode): a dependency object showing one item (Item, a record
	/// tag) as a kind (Kind), made under its key (ParentKey: the set that lists it, the kind, the item) on a
	/// page of that set (Page). Its child sets (Nodes: DataNode, mostly DispatchedOperation) are made when it is
	/// first expanded, by NodeSetSource; Reset empties the loaded sets so that they are read again.
	/// </summary>
	public abstract partial class TreeNodeBase : DependencyObject, INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Makes the child sets of a node when it is first expanded (the node's item and kind tell which sets it
		/// has). The shell's hub sets it when it loads the data providers (VirtualShellManager.SetUpHub:
		/// ProviderNodeSets.SetsOf); while it is not set a node has no child sets.
		/// </summary>
		public static Func<TreeNodeBase, IEnumerable<DataNode>> NodeSetSource { get; set; }

		INodeItem _item = null;
		WeakReference _parentRef = null;
		ShellContext _context = null;
		bool _isExpanded = false;
		bool _isSelected = false;
		ObservableCollection<DataNode> _nodes = null;

		public event PropertyChangedEventHandler PropertyChanged;

		protected TreeNodeBase()
		{
		}

		protected TreeNodeBase(ParentKey key)
		{
			ParentKey = key;
			if (key != null)
			{
				Kind = key.Kind;
				Item = key.Item as INodeItem;
				DataNode set = key.Parent as DataNode;
				ParentNode = set != null ? set.Owner : key.Parent as TreeNodeBase;
			}
		}

		/// <summary>
		/// A node like source (its item, kind and context, unless the key gives an item) on page under key.
		/// </summary>
		protected TreeNodeBase(TreeNodeBase source, PageItem page, ParentKey key)
			: this(key)
		{
			Page = page;
			if (source != null)
			{
				if (Item == null) Item = source.Item;
				if (key == null) Kind = source.Kind;
				if (ParentNode == null) ParentNode = source.ParentNode;
				_context = source._context;
			}
		}

		public abstract TreeNodeBase CreateInstance();
		public abstract TreeNodeBase CreateInstance(ParentKey key);
		public abstract TreeNodeBase CreateInstance(TreeNodeBase source, PageItem page, ParentKey key);

		#region " Item, kind, place "

		/// <summary>
		/// The item the node shows; the node adds itself to the item's views, and hears its changes.
		/// </summary>
		public INodeItem Item
		{
			get { return _item; }
			set
			{
				if (_item == value) return;
				if (_item != null)
				{
					_item.Views.RemoveAll(d => d.Target == this || d.Target == null);
					INotifyPropertyChanged old = _item as INotifyPropertyChanged;
					if (old != null) old.PropertyChanged -= OnPropertyChanged;
				}
				_item = value;
				if (_item != null)
				{
					_item.Views.Add(new WeakReference(this));
					INotifyPropertyChanged changing = _item as INotifyPropertyChanged;
					if (changing != null) changing.PropertyChanged += OnPropertyChanged;
				}
			}
		}

		public NodeKind Kind { get; set; }

		/// <summary>
		/// The node's item, under the names the controls, dialogs and the plug-in server read it by.
		/// </summary>
		public INodeItem MySource { get { return Item; } }

		public INodeItem ActualData { get { return Item; } }

		public INodeItem NodeData { get { return Item; } }

		public INodeItem DataItem { get { return Item; } }

		public INodeItem Data { get { return Item; } }

		public INodeItem NameObject { get { return Item; } }

		public INodeItem __1583061360 { get { return Item; } }

		public NodeKind NodeKind { get { return Kind; } }

		/// <summary>
		/// The node's shown title (its item's).
		/// </summary>
		public string DisplayTitle { get { return Title; } }

		/// <summary>
		/// The node's parent, the set it is listed in and the page of that set it is on, under the names the
		/// hub and the dialogs read them by.
		/// </summary>
		public TreeNodeBase Parent { get { return ParentNode; } }

		public DispatchedOperation ParentSet
		{
			get { return ParentKey == null ? null : ParentKey.Parent as DispatchedOperation; }
		}

		public PageItem Container { get { return Page; } }

		/// <summary>
		/// The record chosen in the node's views (a security store node's store entry).
		/// </summary>
		public object SelectedRecord { get; set; }

		/// <summary>
		/// Whether the node's thumbnail has been looked for (once, even when none was found).
		/// </summary>
		public bool IconLoaded { get; set; }

		/// <summary>
		/// Raised when the node's item changes.
		/// </summary>
		public event EventHandler ItemChanged;

		/// <summary>
		/// The kind the node's child-kind choices are kept under (VirtualShellManager.ChildrenByKey): its kind.
		/// </summary>
		public NodeKind Key { get { return Kind; } }

		public ParentKey ParentKey { get; private set; }

		public PageItem Page { get; set; }

		public string Title
		{
			get { return _item == null ? "" : _item.Title; }
		}

		public TreeNodeBase ParentNode
		{
			get { return _parentRef == null ? null : _parentRef.Target as TreeNodeBase; }
			set { _parentRef = value == null ? null : new WeakReference(value); }
		}

		/// <summary>
		/// The shell context the node is shown in; a node without its own takes its parent's.
		/// </summary>
		public ShellContext Context
		{
			get
			{
				if (_context != null) return _context;
				TreeNodeBase parent = ParentNode;
				return parent == null ? null : parent.Context;
			}
			set { _context = value; }
		}

		/// <summary>
		/// The node's ancestors, nearest first, held weakly.
		/// </summary>
		public IEnumerable<WeakReference> Ancestors
		{
			get
			{
				for (TreeNodeBase f = ParentNode; f != null; f = f.ParentNode)
					yield return new WeakReference(f);
			}
		}

		/// <summary>
		/// The nodes from the top down to this one (this one last).
		/// </summary>
		public List<TreeNodeBase> Lineage
		{
			get
			{
				List<TreeNodeBase> lineage = new List<TreeNodeBase>();
				for (TreeNodeBase f = this; f != null; f = f.ParentNode)
					lineage.Insert(0, f);
				return lineage;
			}
		}

		/// <summary>
		/// The view model that shows the node's children (ShellItemViewModel).
		/// </summary>
		public object ViewModel { get; set; }

		/// <summary>
		/// The settings kept for the node by the store it is the folder of (ShellSettings).
		/// </summary>
		public object Settings { get; set; }

		#endregion

		#region " State "

		/// <summary>
		/// Expanding a node makes its child sets (once); collapsing keeps them.
		/// </summary>
		public virtual bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				if (_isExpanded == value) return;
				_isExpanded = value;
				if (value && _nodes == null)
					_nodes = MakeNodes();
				RaisePropertyChanged("IsExpanded");
			}
		}

		public virtual bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected == value) return;
				_isSelected = value;
				RaisePropertyChanged("IsSelected");
				if (value) OnSelected();
			}
		}

		/// <summary>
		/// True once the node's child sets are made.
		/// </summary>
		public bool IsPopulated
		{
			get { return _nodes != null; }
		}

		/// <summary>
		/// The node's child sets: empty until the node has been expanded once.
		/// </summary>
		public virtual ObservableCollection<DataNode> Nodes
		{
			get { return _nodes ?? new ObservableCollection<DataNode>(); }
		}

		private ObservableCollection<DataNode> MakeNodes()
		{
			ObservableCollection<DataNode> nodes = new ObservableCollection<DataNode>();
			if (NodeSetSource != null)
			{
				foreach (DataNode set in NodeSetSource(this))
				{
					if (set.Owner == null) set.Owner = this;
					nodes.Add(set);
				}
			}
			OnNodesMade(nodes);
			return nodes;
		}

		/// <summary>
		/// A node whose child sets were just made lists their nodes as its child nodes (TreeNodeBase.Selection.cs,
		/// with the cluster).
		/// </summary>
		partial void OnNodesMade(ObservableCollection<DataNode> nodes);

		/// <summary>
		/// A node just selected tells the set it is listed in (TreeNodeBase.Selection.cs, with the cluster).
		/// </summary>
		partial void OnSelected();

		/// <summary>
		/// A node activated the first time makes its child sets.
		/// </summary>
		public bool IsActivated
		{
			get { return _isActivated; }
			set
			{
				_isActivated = value;
				if (value) EnsureLoaded();
			}
		}
		bool _isActivated = false;

		/// <summary>
		/// The node's child sets, under the name the content views read them by.
		/// </summary>
		public ObservableCollection<DataNode> ContentNodes { get { return Nodes; } }

		/// <summary>
		/// The nodes of the node's read child sets, in set order.
		/// </summary>
		public ObservableCollection<TreeNodeBase> ChildNodes
		{
			get
			{
				IEnumerable<DispatchedOperation> sets = _nodes == null ? Enumerable.Empty<DispatchedOperation>() : _nodes.OfType<DispatchedOperation>();
				return new ObservableCollection<TreeNodeBase>(sets.SelectMany(d => d.Items));
			}
		}

		/// <summary>
		/// Gets the node ready to be read: its child sets are made.
		/// </summary>
		public void Prepare()
		{
			EnsureLoaded();
		}

		/// <summary>
		/// Reads the node (makes its child sets) on dispatcher, then calls callback.
		/// </summary>
		public IAsyncResult LoadAsync(Dispatcher dispatcher, AsyncCallback callback)
		{
			return BeginLoad(dispatcher, callback);
		}

		public void Expand()
		{
			IsExpanded = true;
		}

		/// <summary>
		/// Makes the node's child sets on dispatcher (at once when called on its thread), then calls callback.
		/// </summary>
		public IAsyncResult BeginLoad(Dispatcher dispatcher, AsyncCallback callback)
		{
			CompletedAsyncResult result = new CompletedAsyncResult();
			Action load = () =>
			{
				if (_nodes == null)
					_nodes = MakeNodes();
				if (callback != null)
					callback(result);
			};
			if (dispatcher == null || dispatcher.CheckAccess())
				load();
			else
				dispatcher.BeginInvoke(load);
			return result;
		}

		/// <summary>
		/// Makes the node's child sets now (when not made yet), without expanding it.
		/// </summary>
		public void EnsureLoaded()
		{
			if (_nodes == null)
				_nodes = MakeNodes();
		}

		/// <summary>
		/// Makes the node's child sets and reads its own set (the set of the node's kind, else its first) on
		/// dispatcher, then calls callback with the set (weakly) as the result's state. Our choice of the set:
		/// the callers read the node's children from it.
		/// </summary>
		public IAsyncResult LoadChildrenAsync(Dispatcher dispatcher, AsyncCallback callback)
		{
			EnsureLoaded();
			DispatchedOperation set = _nodes.OfType<DispatchedOperation>().FirstOrDefault(d => d.Kind == Kind)
				?? _nodes.OfType<DispatchedOperation>().FirstOrDefault();
			if (set != null)
				return set.LoadAsync(dispatcher, callback);

			CompletedAsyncResult result = new CompletedAsyncResult();
			if (callback != null)
				callback(result);
			return result;
		}

		/// <summary>
		/// Forgets the node's child sets (their nodes are let go), so that they are made again when next asked for.
		/// </summary>
		public void Unload()
		{
			if (_nodes == null) return;
			foreach (DispatchedOperation set in _nodes.OfType<DispatchedOperation>())
				set.Clear();
			_nodes = null;
		}

		/// <summary>
		/// Empties the node's loaded child sets (of the accepted kinds, all when accept is null) so that they are
		/// read again: a loaded set goes onto folderstack (when given) for the caller to reload; with
		/// dependStatus the nodes of each set are reset as well; with IncludeParents the parents are reset too.
		/// getsynced is handed on to them.
		/// </summary>
		public virtual void Reset(bool IncludeParents, Stack<DataNode> folderstack = null, bool dependStatus = false, NodeKind[] accept = null, bool getsynced = false)
		{
			if (_nodes != null)
			{
				foreach (DataNode set in _nodes)
				{
					if (accept != null && !accept.Contains(set.Kind)) continue;

					DispatchedOperation operation = set as DispatchedOperation;
					if (operation == null || !operation.IsPopulated) continue;

					if (dependStatus)
					{
						foreach (TreeNodeBase child in operation.Items.OfType<TreeNodeBase>().ToArray())
							child.Reset(false, null, dependStatus, accept, getsynced);
					}
					if (folderstack != null)
						folderstack.Push(operation);
					operation.Clear();
				}
			}

			if (IncludeParents && ParentNode != null)
				ParentNode.Reset(true, folderstack, dependStatus, accept, getsynced);
		}

		#endregion

		#region " Change notification, disposal "

		public virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs ev)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, ev);
			if (ItemChanged != null && sender == _item)
				ItemChanged(this, EventArgs.Empty);
		}

		protected void RaisePropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Leaves the item's views and stops hearing its changes (when disposed, not when finalized).
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing && _item != null)
			{
				_item.Views.RemoveAll(d => d.Target == this || d.Target == null);
				INotifyPropertyChanged changing = _item as INotifyPropertyChanged;
				if (changing != null) changing.PropertyChanged -= OnPropertyChanged;
			}
		}

		#endregion
	}
}
