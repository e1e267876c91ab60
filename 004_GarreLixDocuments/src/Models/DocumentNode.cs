/*
 * Wraps a NodeContainer as a WPF tree node for a document outline. It holds the node's owned and
 * referenced children and links, and caches filtered views of the children that are rebuilt
 * whenever the collections change. A container can appear under several parents. Every Children
 * and Links collection that shows it is registered in the container's ChildListeners or
 * LinkListeners, and an insert or removal in one of them is repeated in the others. Load builds
 * the owned tree and fills the DocumentStore lookup tables, and the change handlers undo those
 * entries on removal. LoadLinks then inserts reference entries at their stored positions.
 * AssignSequenceNumbers must run before ResolveReferenceNumbers, which reads the counters and
 * NodesByName entries it leaves behind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

using System.Windows;

using GarreLix.Code.Globalization;
using GarreLix.Documents.Converters;
using GarreLix.Documents.Settings;
using GarreLix.Resources.Shared;

using SharedContentItem = GarreLix.Documents.Models.DocumentContent;

namespace GarreLix.Documents.Models
{
	/// <summary>
	/// Dependency properties carry the UI state (selection, expansion, highlight, terminal marks)
	/// so views can bind to it. Plain fields hold the tree structure and the cached child views.
	/// </summary>
	public class DocumentNode : DependencyObject
	{
		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(DocumentNode), new UIPropertyMetadata(false));

		public static readonly DependencyProperty IsExpandedProperty =
			DependencyProperty.Register("IsExpanded", typeof(bool), typeof(DocumentNode), new UIPropertyMetadata(false));

		public static readonly DependencyProperty IsDirtyProperty =
			DependencyProperty.Register("IsDirty", typeof(bool), typeof(DocumentNode), new UIPropertyMetadata(false));

		public static readonly DependencyProperty IsHighlightedProperty =
			DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(DocumentNode), new UIPropertyMetadata(false));

		/// <summary>
		/// The change callback runs the CLR IsMouseOver setter. That setter does not store the
		/// value; it passes it on as IsHighlighted of the container's owning node. So hovering any
		/// copy of a shared container highlights its owner.
		/// </summary>
		public static readonly DependencyProperty IsMouseOverProperty =
			DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(DocumentNode), new UIPropertyMetadata(false, new PropertyChangedCallback(delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
			{
				(d as DocumentNode).IsMouseOver = (bool)e.NewValue;
			})));

		public static readonly DependencyProperty ActionProperty =
			DependencyProperty.Register("Action", typeof(ActionKind), typeof(DocumentNode), new UIPropertyMetadata(ActionKind.None));

		public static readonly DependencyProperty HasChildrenProperty =
			DependencyProperty.Register("HasChildren", typeof(bool), typeof(DocumentNode), new UIPropertyMetadata(false));

		public static readonly DependencyProperty HasLinksProperty =
			DependencyProperty.Register("HasLinks", typeof(bool), typeof(DocumentNode), new UIPropertyMetadata(false));

		public static readonly DependencyProperty IsTerminalProperty =
			DependencyProperty.Register("IsTerminal", typeof(bool), typeof(DocumentNode), new UIPropertyMetadata(false));

		/// <summary>
		/// Filled lazily by Definitions and refilled only while empty, so it keeps the first filter
		/// result after the node type changes.
		/// </summary>
		private ObservableCollection<NodeTypeInfo> _definitions = null;
		/// <summary>
		/// A reference node shows a container owned by another node. Traversals such as
		/// ResolveReferences, AssignSequenceNumbers and LoadLinks skip such nodes, and only
		/// non-reference nodes become the container's FallbackWrap.
		/// </summary>
		private bool _isReference = false;
		private NodeContainer _item = null;
		/// <summary>
		/// Host and parent are held weakly, so a node does not keep its rendering element or its
		/// ancestors alive.
		/// </summary>
		private WeakReference _hostRef = null;
		private string _id = null;
		private WeakReference _parentRef = null;
		private ContentItem _parentLink = null;
		/// <summary>
		/// Reused by Path and FullPath on each read to avoid a new stack each time.
		/// </summary>
		private Stack<DocumentNode> _Stack = null;
		private Stack<DocumentNode> _FullStack = null;
		/// <summary>
		/// The three cached views are cleared by the children change handler and by Refresh. When
		/// found empty, the matching getter refills them from Children.
		/// </summary>
		private ObservableCollection<DocumentNode> _simpleChildren = new ObservableCollection<DocumentNode>();
		private ObservableCollection<DocumentNode> _visibleChildren = new ObservableCollection<DocumentNode>();
		private ObservableCollection<DocumentNode> _orderedChildren = new ObservableCollection<DocumentNode>();
		private ObservableCollection<DocumentNode> _children = null;
		/// <summary>
		/// The handlers are kept in fields so the same delegate instance can be detached when the
		/// Children or Links collection is replaced.
		/// </summary>
		private NotifyCollectionChangedEventHandler _childrenCollectionChangedHandler = null;
		private NotifyCollectionChangedEventHandler _linksCollectionChangedHandler = null;
		private ObservableCollection<ContentItem> _links = null;
		/// <summary>
		/// Set for the duration of Refresh so that re-entry into this node during the walk over
		/// children and listener parents returns at once.
		/// </summary>
		private bool _isRefreshing = false;
		private int order = 0;
		private long revision = 0;

		public DocumentNode()
			: base()
		{
			_childrenCollectionChangedHandler = new NotifyCollectionChangedEventHandler(_ChildrenCollectionChanged);
			_linksCollectionChangedHandler = new NotifyCollectionChangedEventHandler(_LinksCollectionChanged);
		}

		/// <summary>
		/// Offers the child types that may be added under this node, chosen by its own kind. This
		/// relies on the NodeKind2 order: a Document or Group node offers every type from Document
		/// up, and a Content node every type from Group up.
		/// </summary>
		public ObservableCollection<NodeTypeInfo> Definitions
		{
			get
			{
				if (_definitions == null || _definitions.Count == 0)
				{
					if (_definitions == null)
						_definitions = new ObservableCollection<NodeTypeInfo>();
					switch (NodeType.Kind)
					{
						case NodeKind2.Folder:
							foreach (NodeTypeInfo nt in Item.ChildTypes.Where(d => d.Kind == NodeKind2.Folder || d.Kind == NodeKind2.SubFolder))
							{
								_definitions.Add(nt);
							}
							break;
						case NodeKind2.SubFolder:
							foreach (NodeTypeInfo nt in Item.ChildTypes.Where(d => d.Kind == NodeKind2.SubFolder))
							{
								_definitions.Add(nt);
							}
							break;
						case NodeKind2.Document:
						case NodeKind2.Group:
							foreach (NodeTypeInfo nt in Item.ChildTypes.Where(d => d.Kind >= NodeKind2.Document))
							{
								_definitions.Add(nt);
							}
							break;
						case NodeKind2.Content:
							foreach (NodeTypeInfo nt in Item.ChildTypes.Where(d => d.Kind >= NodeKind2.Group))
							{
								_definitions.Add(nt);
							}
							break;
						// Kinds not listed, including Root, offer every type from Content up.
						default:
							foreach (NodeTypeInfo nt in Item.ChildTypes.Where(d => d.Kind >= NodeKind2.Content))
							{
								_definitions.Add(nt);
							}
							break;
					}

				}
				return _definitions;
			}
			// Assignments are ignored; the collection is always derived from the node type.
			set
			{
			}
		}

		/// <summary>
		/// A page added since the document was saved (PageEntry.bNew); DocumentStore places it
		/// after the stored pages and skips it when numbering and collecting.
		/// </summary>
		public bool bNew { get; set; }

		public bool IsReference
		{
			get { return _isReference; }
			set { _isReference = value; }
		}

		/// <summary>
		/// A locked node keeps its display text when the reader switches culture (DocSchemaView).
		/// </summary>
		public bool IsLocked { get; set; }

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		public bool IsExpanded
		{
			get { return (bool)GetValue(IsExpandedProperty); }
			set { SetValue(IsExpandedProperty, value); }
		}

		public bool IsDirty
		{
			get { return (bool)GetValue(IsDirtyProperty); }
			set { SetValue(IsDirtyProperty, value); }
		}

		public bool IsHighlighted
		{
			get { return (bool)GetValue(IsHighlightedProperty); }
			set { SetValue(IsHighlightedProperty, value); }
		}

		/// <summary>
		/// Reads return the stored dependency value, while writes only highlight the owning node of
		/// the container.
		/// </summary>
		public bool IsMouseOver
		{
			get
			{
				return (bool)GetValue(IsMouseOverProperty);
			}
			set
			{
				Item.FallbackWrap.IsHighlighted = value;
			}
		}

		public ActionKind Action
		{
			get { return (ActionKind)GetValue(ActionProperty); }
			set { SetValue(ActionProperty, value); }
		}

		/// <summary>
		/// Falls back to the action of the link that acts as this node's parent link when the node
		/// has no action of its own. The setter discards writes.
		/// </summary>
		public ActionKind EffectiveAction
		{
			get
			{
				if (Action != ActionKind.None || ParentLink == null)
					return Action;
				else
					return ParentLink.Action;
			}
			set
			{
			}
		}

		public bool HasChildren
		{
			get { return (bool)GetValue(HasChildrenProperty); }
			set { SetValue(HasChildrenProperty, value); }
		}

		public bool HasLinks
		{
			get { return (bool)GetValue(HasLinksProperty); }
			set { SetValue(HasLinksProperty, value); }
		}

		public bool IsTerminal
		{
			get { return (bool)GetValue(IsTerminalProperty); }
			set { SetValue(IsTerminalProperty, value); }
		}

		/// <summary>
		/// The getter sets the container's Wrap back to this node on every read. When several nodes
		/// share one container, Wrap therefore points at whichever node read it last. FallbackWrap
		/// stays on the owning node.
		/// </summary>
		public NodeContainer Item
		{
			get
			{
				if (_item != null)
					_item.Wrap = this;
				return _item;
			}
			set
			{
				// Only a non-reference node claims FallbackWrap, so the container can always find
				// its owner even when reached through a copy.
				_item = value;
				if (_item != null)
				{
					_item.Wrap = this;
					if (!IsReference)
						_item.FallbackWrap = this;
				}
			}
		}

		public FrameworkContentElement Host
		{
			get { return _hostRef == null ? null : _hostRef.Target as FrameworkContentElement; }
			// Assigning null still creates a WeakReference, whose Target is null, so the getter
			// then returns null.
			set { _hostRef = new WeakReference(value); }
		}

		/// <summary>
		/// Generated on first read from a hash of a new GUID, lowercased, and stable afterwards
		/// unless assigned. FindById compares against this getter, so a search gives every visited
		/// node an Id.
		/// </summary>
		public string Id
		{
			get
			{
				if (_id == null)
				{
					Guid g = Guid.NewGuid();
					_id = HashHelper.ComputeHash(g.ToByteArray()).ToLower();
				}
				return _id;
			}
			set { _id = value; }
		}

		public int Order
		{
			get { return order; }
			set { order = value; }
		}

		public long Revision
		{
			get { return revision; }
			set { revision = value; }
		}

		public DocumentNode Parent
		{
			get { return _parentRef == null ? null : _parentRef.Target as DocumentNode; }
			set { _parentRef = new WeakReference(value); }
		}

		public NodeTypeInfo NodeType
		{
			get
			{
				return Item.NodeType;
			}
			set
			{
				Item.NodeType = value;
			}
		}

		/// <summary>
		/// Accepts only null or a link already in Links. Any other value is ignored without error,
		/// and the previous parent link stays.
		/// </summary>
		public ContentItem ParentLink
		{
			get { return _parentLink; }
			set
			{
				if (value == null || Links.Contains(value))
					_parentLink = value;
			}
		}

		/// <summary>
		/// Walks up the Parent chain to the Root kind, leaving out Root and address-wrapper nodes.
		/// Because it pushes onto a stack, the list comes out outermost first. For A &gt; B &gt; C,
		/// reading C.Path gives [A, B, C]. As a side effect, the first node pushed gets IsTerminal
		/// set from whether it has visible children, and every ancestor pushed is marked
		/// non-terminal.
		/// </summary>
		public List<DocumentNode> Path
		{
			get
			{
				if (_Stack == null)
					_Stack = new Stack<DocumentNode>();
				else
					_Stack.Clear();
				DocumentNode root = this;
				bool cFlag = true;
				while (root != null && root.NodeType.Kind != NodeKind2.Root)
				{
					if (!NodeTypeInfo.IsAddrWrapType(root))
					{
						_Stack.Push(root);
						if (cFlag)
						{
							root.IsTerminal = root.VisibleChildren.Count == 0;
							cFlag = false;
						}
						else
							root.IsTerminal = false;
					}
					root = root.Parent;
				}
				return _Stack.ToList();
			}
		}

		/// <summary>
		/// Like Path, but it keeps address-wrapper nodes and takes the terminal mark from
		/// HasChildren instead of the visible children. The setter is ignored.
		/// </summary>
		public List<DocumentNode> FullPath
		{
			get
			{
				if (_FullStack == null)
					_FullStack = new Stack<DocumentNode>();
				else
					_FullStack.Clear();
				DocumentNode root = this;
				bool cFlag = true;
				while (root != null && root.NodeType.Kind != NodeKind2.Root)
				{
					_FullStack.Push(root);
					if (cFlag)
					{
						root.IsTerminal = !root.HasChildren;
						cFlag = false;
					}
					else
						root.IsTerminal = false;
					root = root.Parent;
				}
				return _FullStack.ToList();
			}
			set
			{
			}
		}

		/// <summary>
		/// Builds one position per parent container recorded in this container's WeakReferences.
		/// Each position is the full path of that parent's owning node, followed by the child of
		/// that owner whose container is this one. The result is every place in the outline where
		/// this content appears.
		/// </summary>
		public ObservableCollection<DocumentPosition> ItemPaths
		{
			get
			{
				ObservableCollection<DocumentPosition> __refs = new ObservableCollection<DocumentPosition>();
				DocumentPosition dRef;
				foreach (WeakReference w in Item.WeakReferences)
				{
					NodeContainer cN = w.Target as NodeContainer;
					dRef = new DocumentPosition();
					DocumentNode sN = null;
					foreach (DocumentNode tN in cN.FallbackWrap.FullPath)
					{
						dRef.Path.Add(tN);
						sN = tN;
					}
					ObservableCollection<DocumentNode> ch = sN.Children;
					// SingleOrDefault throws if the owner lists the same container twice, and it
					// adds null to the path if the owner lists it not at all.
					var pNode = ch.Where(d => d.Item == Item).SingleOrDefault();
					dRef.Path.Add(pNode);
					__refs.Add(dRef);
				}
				return __refs;
			}
		}

		/// <summary>
		/// A 1-based position among siblings of the same kind, matched by container rather than by
		/// node. For siblings [Group, Content, Group(this)] the result is 2. If no sibling holds
		/// this container, the result is one more than the number of siblings of that kind. Parent
		/// must not be null.
		/// </summary>
		public int SameKindIndex
		{
			get
			{
				int idx = 1;
				for (int i = 0; i < Parent.Children.Count; i++)
				{
					if (Parent.Children[i].NodeType.Kind == NodeType.Kind)
					{
						if (Parent.Children[i].Item == Item)
						{
							break;
						}
						else
							idx++;
					}
				}
				return idx;
			}
		}

		/// <summary>
		/// A 1-based position among all siblings, matched by container. For [X, Y, this] it returns
		/// 3.
		/// </summary>
		public int SiblingIndex
		{
			get
			{
				int idx = 1;
				for (int i = 0; i < Parent.Children.Count; i++)
				{
					if (Parent.Children[i].Item == Item)
					{
						break;
					}
					idx++;
				}
				return idx;
			}

		}

		/// <summary>
		/// Builds a number per visible level, outermost first, giving a position among visible
		/// siblings of the same kind. It stops when it reaches a Folder, SubFolder or Root node, or
		/// a node without a parent. For this node as the second Group inside the third Group of a
		/// folder, the result is [3, 2].
		/// </summary>
		public List<int> IndexPath
		{
			get
			{
				Stack<int> flowStk = new Stack<int>();

				DocumentNode root = this;
				while (root.NodeType.Kind > NodeKind2.SubFolder && root.Parent != null)
				{
					if (!NodeTypeInfo.IsAddrWrapType(root))
					{
						int p = 1;
						for (int i = 0; i < root.Parent.Children.Count; i++)
						{
							if (!NodeTypeInfo.IsAddrWrapType(root.Parent.Children[i]))
							{
								if (root.Parent.Children[i].Item == root.Item)
								{
									break;
								}
								else if (root.Parent.Children[i].NodeType.Kind == root.NodeType.Kind)
									p++;
							}
						}
						flowStk.Push(p);
					}
					root = root.Parent;
				}
				return flowStk.ToList();
			}
		}

		/// <summary>
		/// Like IndexPath, but it counts every visible sibling regardless of kind and climbs up to
		/// the Root kind. Every node below Root therefore needs a Parent.
		/// </summary>
		public List<int> ChildIndexPath
		{
			get
			{
				Stack<int> flowStk = new Stack<int>();

				DocumentNode root = this;
				while (root != null && root.NodeType.Kind != NodeKind2.Root)
				{
					if (!NodeTypeInfo.IsAddrWrapType(root))
					{
						int p = 1;
						for (int i = 0; i < root.Parent.Children.Count; i++)
						{
							if (!NodeTypeInfo.IsAddrWrapType(root.Parent.Children[i]))
							{
								if (root.Parent.Children[i].Item == root.Item)
								{
									break;
								}
								p++;
							}
						}
						flowStk.Push(p);
					}
					root = root.Parent;
				}
				return flowStk.ToList();
			}
		}

		/// <summary>
		/// Root is at depth -1, so its direct children are at 0. Every non-root ancestor must have
		/// a Parent, or the recursion dereferences null.
		/// </summary>
		public int Depth
		{
			get
			{
				if (NodeType.Kind == NodeKind2.Root)
					return -1;
				return Parent.Depth + 1;
			}
		}

		/// <summary>
		/// Folder and SubFolder children only. An empty result is recomputed on every read, so a
		/// node without folders queries Children each time. The setter is ignored.
		/// </summary>
		public ObservableCollection<DocumentNode> SimpleChildren
		{
			get
			{
				if (_simpleChildren.Count == 0)
				{
					IEnumerable<DocumentNode> nodes = Children.Where(d => d.NodeType.Kind == NodeKind2.Folder || d.NodeType.Kind == NodeKind2.SubFolder);
					foreach (var n in nodes)
						_simpleChildren.Add(n);
				}
				return _simpleChildren;
			}
			set
			{

			}
		}

		/// <summary>
		/// All children except address-wrapper nodes. Path and the index paths apply the same rule
		/// when they climb.
		/// </summary>
		public ObservableCollection<DocumentNode> VisibleChildren
		{
			get
			{
				if (_visibleChildren.Count == 0)
				{
					IEnumerable<DocumentNode> nodes = Children.Where(d => !NodeTypeInfo.IsAddrWrapType(d));
					foreach (var n in nodes)
						_visibleChildren.Add(n);
				}
				return _visibleChildren;
			}
			set
			{

			}
		}

		/// <summary>
		/// Filled only when at least one address-wrapper child exists. The result is then the
		/// wrappers together with the Group children, sorted by Order. With no wrappers the view
		/// stays empty.
		/// </summary>
		public ObservableCollection<DocumentNode> OrderedChildren
		{
			get
			{
				if (_orderedChildren.Count == 0)
				{
					IEnumerable<DocumentNode> nodes = Children.Where(d => NodeTypeInfo.IsAddrWrapType(d));
					if (nodes.Count() > 0)
						nodes = nodes.Union(Children.Where(d => d.NodeType.Kind == NodeKind2.Group)).OrderBy(d => d.Order);
					foreach (var n in nodes)
						_orderedChildren.Add(n);
				}
				return _orderedChildren;
			}
			set
			{

			}
		}

		/// <summary>
		/// The setter moves the change handler from the old collection to the new one. Items
		/// already in the new collection raise no change event, so the setter does the same setup
		/// for each of them that the handler does for added items: attach owned containers,
		/// register this container with referenced ones, and set Parent.
		/// </summary>
		public ObservableCollection<DocumentNode> Children
		{
			get
			{
				if (_children == null)
				{
					_children = new ObservableCollection<DocumentNode>();
					_children.CollectionChanged += _childrenCollectionChangedHandler;
				}
				return _children;
			}
			set
			{
				if (_children != null)
					_children.CollectionChanged -= _childrenCollectionChangedHandler;
				_children = value;
				if (value != null)
				{
					_children.CollectionChanged += _childrenCollectionChangedHandler;
					foreach (DocumentNode n in _children)
					{
						if (!n.IsReference)
							n.Item.AttachToContainer(Item);
						else if (!IsReference)
						{
							// A reference child inside an owned node records this container among
							// its WeakReferences once, so ItemPaths can find this place. A
							// reference child inside another reference node records nothing.
							bool found = false;
							foreach (WeakReference w in n.Item.WeakReferences)
							{
								if (w.Target as NodeContainer == Item)
								{
									found = true;
									break;
								}
							}
							if (!found)
								n.Item.WeakReferences.Add(new WeakReference(Item));
						}
						n.Parent = this;
					}
					HasChildren = value.Count > 0;
				}
			}
		}

		/// <summary>
		/// Clears the cached views and applies additions, then removals, then rebuilds the views
		/// from the current children. The same handler serves every Children collection of this
		/// node, including those added through LoadLinks and BuildListenerNodes.
		/// </summary>
		private void _ChildrenCollectionChanged(Object sender,
			NotifyCollectionChangedEventArgs e)
		{
			_simpleChildren.Clear();
			_visibleChildren.Clear();
			_orderedChildren.Clear();
			if (e.NewItems != null)
			{
				foreach (Object obj in e.NewItems)
				{
					DocumentNode n = (DocumentNode)obj;
					if (n == null)
						continue;
					if (!HasChildren)
						HasChildren = true;
					// An owned child's container is attached to this node's container. A reference
					// child keeps its container where it is owned.
					if (!n.IsReference)
						n.Item.AttachToContainer(Item);
					else if (!IsReference)
					{
						bool found = false;
						foreach (WeakReference w in n.Item.WeakReferences)
						{
							if (w.Target as NodeContainer == Item)
							{
								found = true;
								break;
							}
						}
						if (!found)
							n.Item.WeakReferences.Add(new WeakReference(Item));
					}
					n.Parent = this;
					// Add corresponding new node in listener nodes.
					if (Item.ChildListeners.Count > 0)
					{
						// The collection that just grew is longer than the other collections
						// listed in ChildListeners. The longest one supplies the position of the
						// new node, and each shorter collection gets a copy that shares the same
						// container. The copy for the first listed collection is not marked as a
						// reference; later ones are.
						int minSize = Int32.MaxValue;
						int maxSize = -1;
						ObservableCollection<DocumentNode> maxColl = null;
						foreach (ObservableCollection<DocumentNode> cN in Item.ChildListeners)
						{
							if (cN.Count > maxSize)
							{
								maxSize = cN.Count;
								maxColl = cN;
							}
							if (cN.Count < minSize)
								minSize = cN.Count;
						}
						// Equal lengths mean there is nothing left to mirror. This is also the
						// case inside the nested handlers that the inserts below raise once the
						// lengths have caught up.
						if (minSize < maxSize)
						{
							int idx = -1;
							for (int i = 0; i < maxColl.Count; i++)
							{
								if (Children[i] == n)
								{
									idx = i;
									break;
								}
							}
							for (int i = 0; i < Item.ChildListeners.Count; i++)
							{
								ObservableCollection<DocumentNode> cN = Item.ChildListeners[i];
								// Collections that already reached the longest length are skipped,
								// so a collection is not given the same node twice.
								if (cN.Count == maxSize)
									continue;
								DocumentNode copy = new DocumentNode();
								copy.IsReference = i > 0;
								copy.Item = new NodeContainer();
								copy.Item = n.Item;
								if (idx == cN.Count)
									cN.Add(copy);
								else
									cN.Insert(idx, copy);
							}
						}
					}
				}
			}

			if (e.OldItems != null)
			{
				// After a removal, the changed collection is the shortest. The index of the
				// removed container is looked up in a longer one, and the entry at that index is
				// removed from each collection longer than the minimum.
				if (Item.ChildListeners.Count > 0)
				{
					int minSize = Int32.MaxValue;
					int maxSize = -1;
					ObservableCollection<DocumentNode> maxColl = null;
					foreach (ObservableCollection<DocumentNode> cN in Item.ChildListeners)
					{
						if (cN.Count > maxSize)
						{
							maxSize = cN.Count;
							maxColl = cN;
						}
						if (cN.Count < minSize)
							minSize = cN.Count;
					}
					if (minSize < maxSize)
					{
						foreach (Object obj in e.OldItems)
						{
							DocumentNode n = (DocumentNode)obj;
							if (n == null)
								continue;
							// A reference child leaving an owned node drops the weak reference
							// this container put on it when it was added.
							if (!IsReference && n.IsReference)
							{
								// Remove as reference from here.
								WeakReference f = null;
								foreach (WeakReference w in n.Item.WeakReferences)
								{
									if (w.Target as NodeContainer == Item)
									{
										f = w;
										break;
									}
								}
								if (f != null)
									n.Item.WeakReferences.Remove(f);
							}
							int idx = -1;
							for (int i = 0; i < maxColl.Count; i++)
							{
								if (maxColl[i].Item == n.Item)
								{
									idx = i;
									break;
								}
							}
							for (int i = 0; i < Item.ChildListeners.Count; i++)
							{
								ObservableCollection<DocumentNode> cN = Item.ChildListeners[i];
								if (cN.Count > minSize)
									cN.RemoveAt(idx);
							}
						}
					}
				}
				// If it is not a listener node, remove the entries from the lookup tables.
				if (!IsReference)
				{
					// Only owned nodes maintain the DocumentStore tables, as Load filled them. A
					// key is removed once its last container is gone, and for containers with an
					// Id the composed page key is then added to LoadedPaths.
					List<NodeContainer> lst = null;

					foreach (Object obj in e.OldItems)
					{
						DocumentNode n = (DocumentNode)obj;
						if (DocumentStore.NodesByKey.TryGetValue(n.Item.ContentId, out lst))
						{
							if (lst.Contains(n.Item))
							{
								lst.Remove(n.Item);
								if (lst.Count == 0)
								{
									DocumentStore.NodesByKey.Remove(n.Item.ContentId);
									if (n.Item.HasId)
									{
										string str = DocumentStore.ComposePageKey(n.Item.ContentId, n.Item.DataBinding.Title);
										DocumentStore.LoadedPaths.Add(str);
									}
								}
							}
						}
						if (!string.IsNullOrEmpty(n.Item.Settings.FileId) && DocumentStore.ResolvedNodesByKey.TryGetValue(n.Item.Settings.FileId, out lst))
							lst.Remove(n.Item);
					}
				}
			}

			// Rebuilds the three views incrementally, using Contains to avoid duplicates. It
			// applies the same filters as SimpleChildren, VisibleChildren and OrderedChildren, and
			// HasChildren follows the final count.
			if (Children.Count() > 0)
			{
				IEnumerable<DocumentNode> nodes = _children.Where(d => d.NodeType.Kind == NodeKind2.Folder || d.NodeType.Kind == NodeKind2.SubFolder);
				foreach (var n in nodes)
				{
					if (!_simpleChildren.Contains(n))
						_simpleChildren.Add(n);
				}
				IEnumerable<DocumentNode> props = _children.Where(d => !NodeTypeInfo.IsAddrWrapType(d));
				foreach (var n in props)
				{
					if (!_visibleChildren.Contains(n))
						_visibleChildren.Add(n);
				}
				nodes = _children.Where(d => NodeTypeInfo.IsAddrWrapType(d));
				if (nodes.Count() > 0)
					nodes = nodes.Union(_children.Where(d => d.NodeType.Kind == NodeKind2.Group)).OrderBy(d => d.Order);
				foreach (var n in nodes)
				{
					if (!_orderedChildren.Contains(n))
						_orderedChildren.Add(n);
				}
				HasChildren = true;
			}
			else
			{
				HasChildren = false;
			}
		}

		/// <summary>
		/// The getter creates the collection on first use. The setter swaps the change handler,
		/// sets Owner on each link already present and attaches its content to this container.
		/// Assigning the same instance again does nothing.
		/// </summary>
		public ObservableCollection<ContentItem> Links
		{
			get
			{
				if (_links == null)
				{
					_links = new ObservableCollection<ContentItem>();
					_links.CollectionChanged += _linksCollectionChangedHandler;
				}
				return _links;
			}
			set
			{
				if (_links != value)
				{
					if (_links != null)
						_links.CollectionChanged -= _linksCollectionChangedHandler;
					_links = value;
					if (value != null)
					{
						_links.CollectionChanged += _linksCollectionChangedHandler;
						foreach (ContentItem pN in value)
						{
							pN.Owner = this;
							pN.Item.AttachToContainer(Item);
						}
					}
				}
			}
		}

		/// <summary>
		/// The counterpart of _ChildrenCollectionChanged for links. Reference links record this
		/// container in ParentRefs instead of WeakReferences, and the mirroring across
		/// LinkListeners follows the same longest-collection rule.
		/// </summary>
		void _LinksCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				foreach (ContentItem n in e.NewItems)
				{
					if (n == null)
						continue;
					if (!HasLinks)
						HasLinks = true;
					if (!n.IsReference)
						n.Item.AttachToContainer(Item);
					else if (!IsReference)
					{
						bool found = false;
						foreach (WeakReference w in n.Item.ParentRefs)
						{
							if (w.Target as NodeContainer == Item)
							{
								found = true;
								break;
							}
						}
						if (!found)
							n.Item.ParentRefs.Add(new WeakReference(Item));
					}
					n.Owner = this;
					// Add corresponding new link in listener collections.
					if (Item.LinkListeners.Count > 0)
					{
						// As with children, the longest listener collection gives the insert
						// position, and shorter ones receive a copy that shares the ContentNode.
						int minSize = Int32.MaxValue;
						int maxSize = -1;
						ObservableCollection<ContentItem> maxColl = null;
						foreach (ObservableCollection<ContentItem> cN in Item.LinkListeners)
						{
							if (cN.Count > maxSize)
							{
								maxSize = cN.Count;
								maxColl = cN;
							}
							if (cN.Count < minSize)
								minSize = cN.Count;
						}
						if (minSize < maxSize)
						{
							int idx = -1;
							for (int i = 0; i < maxColl.Count; i++)
							{
								if (Links[i] == n)
								{
									idx = i;
									break;
								}
							}
							for (int i = 0; i < Item.LinkListeners.Count; i++)
							{
								ObservableCollection<ContentItem> cN = Item.LinkListeners[i];
								if (cN.Count == maxSize)
									continue;
								ContentItem copy = new ContentItem();
								copy.IsReference = i > 0;
								copy.Item = n.Item;
								if (idx == cN.Count)
									cN.Add(copy);
								else
									cN.Insert(idx, copy);
							}
						}
					}
				}
			}
			if (e.OldItems != null)
			{
				// The removed link's position is found in a longer collection by its ContentNode
				// and removed from every collection still longer than the minimum.
				if (Item.LinkListeners.Count > 0)
				{
					int minSize = Int32.MaxValue;
					int maxSize = -1;
					ObservableCollection<ContentItem> maxColl = null;
					foreach (ObservableCollection<ContentItem> cN in Item.LinkListeners)
					{
						if (cN.Count > maxSize)
						{
							maxSize = cN.Count;
							maxColl = cN;
						}
						if (cN.Count < minSize)
							minSize = cN.Count;
					}
					if (minSize < maxSize)
					{
						foreach (ContentItem n in e.OldItems)
						{
							if (n == null)
								continue;
							if (!IsReference && n.IsReference)
							{
								// Remove as reference from here.
								WeakReference f = null;
								foreach (WeakReference w in n.Item.ParentRefs)
								{
									if (w.Target as NodeContainer == Item)
									{
										f = w;
										break;
									}
								}
								if (f != null)
									n.Item.ParentRefs.Remove(f);
							}
							int idx = -1;
							for (int i = 0; i < maxColl.Count; i++)
							{
								if (maxColl[i].Item == n.Item)
								{
									idx = i;
									break;
								}
							}
							for (int i = 0; i < Item.LinkListeners.Count; i++)
							{
								ObservableCollection<ContentItem> cN = Item.LinkListeners[i];
								if (cN.Count > minSize)
									cN.RemoveAt(idx);
							}
						}
					}
				}
				// Owned nodes remove the link's content from SourcesByKey. When the key's list
				// becomes empty, the key is removed and, for content with an Id, the page key
				// built from the effective title is added to LoadedPaths.
				if (!IsReference)
				{
					foreach (ContentItem n in e.OldItems)
					{
						List<ContentNode> pL = null;
						if (DocumentStore.SourcesByKey.TryGetValue(n.Item.ContentId, out pL))
						{
							if (pL.Contains(n.Item))
							{
								pL.Remove(n.Item);
								if (pL.Count == 0)
								{
									DocumentStore.SourcesByKey.Remove(n.Item.ContentId);
									if (n.Item.HasId)
									{
										string str = DocumentStore.ComposePageKey(n.Item.ContentId, n.Item.EffectiveSettings.Title);
										DocumentStore.LoadedPaths.Add(str);
									}
								}
							}
						}
					}
				}
			}
			// HasLinks is cleared here only when the collection empties; additions set it in the
			// loop above.
			if (Links.Count == 0)
				HasLinks = false;
		}

		/// <summary>
		/// A depth-first search that checks this node, then its children, then its own links. On
		/// the first match it returns every node that owns a container or source with that key: the
		/// FallbackWrap of each NodesByKey container, or of each SourcesByKey source's Owner. It
		/// returns just this node when the key is not indexed, and null when nothing matches.
		/// </summary>
		public List<DocumentNode> FindOwnersOfKey(string contentId)
		{
			List<DocumentNode> owners;
			if (Item.ContentId == contentId)
			{
				owners = new List<DocumentNode>();
				List<NodeContainer> containers;
				if (DocumentStore.NodesByKey.TryGetValue(contentId, out containers))
				{
					foreach (NodeContainer c in containers)
						owners.Add(c.FallbackWrap);
				}
				else
					owners.Add(this);
				return owners;
			}
			foreach (DocumentNode n in Children)
			{
				List<DocumentNode> found = n.FindOwnersOfKey(contentId);
				if (found != null)
					return found;
			}
			foreach (ContentItem link in Links)
			{
				if (link.Item.ContentId == contentId)
				{
					owners = new List<DocumentNode>();
					List<ContentNode> sources;
					if (DocumentStore.SourcesByKey.TryGetValue(contentId, out sources))
					{
						foreach (ContentNode cN in sources)
							owners.Add(cN.Owner.FallbackWrap);
					}
					else
						owners.Add(this);
					return owners;
				}
			}
			return null;
		}

		/// <summary>
		/// A pre-order search by node Id that also descends into reference children.
		/// </summary>
		public DocumentNode FindById(string ID)
		{
			if (Id == ID)
				return this;
			foreach (DocumentNode n in Children)
			{
				DocumentNode found = n.FindById(ID);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Collects the Ids of Group nodes, plus Content nodes when includeContent is true.
		/// Recursion continues only below Group nodes, so a call on a node of another kind returns
		/// at most its own Id.
		/// </summary>
		public List<string> CollectIds(bool includeContent = false)
		{
			List<string> ids = new List<string>();
			CollectIds(ids, includeContent);
			return ids;
		}

		private void CollectIds(List<string> ids, bool includeContent = false)
		{
			if (NodeType.Kind == NodeKind2.Group || includeContent && NodeType.Kind == NodeKind2.Content)
				ids.Add(Id);
			foreach (DocumentNode n in Children)
			{
				if (NodeType.Kind == NodeKind2.Group)
					n.CollectIds(ids, includeContent);
			}
		}

		/// <summary>
		/// Refreshes the children first, then clears the cached views and reads each property so it
		/// refills from Children. After that it refreshes the parents of the other collections that
		/// show this container, and a reference node also refreshes the container's owner. The flag
		/// stops re-entry into a node already being refreshed.
		/// </summary>
		public void Refresh()
		{
			if (_isRefreshing)
				return;
			_isRefreshing = true;
			if (Children != null)
			{
				foreach (DocumentNode n in Children)
					n.Refresh();
				_simpleChildren.Clear();
				_visibleChildren.Clear();
				_orderedChildren.Clear();
				// Reading the views rebuilds them.
				ObservableCollection<DocumentNode> rebuilt = SimpleChildren;
				rebuilt = VisibleChildren;
				rebuilt = OrderedChildren;
			}
			if (!IsReference)
			{
				if (Item.ChildListeners != null)
				{
					foreach (ObservableCollection<DocumentNode> cN in Item.ChildListeners)
					{
						if (cN.Count > 0)
							cN[0].Parent.Refresh();
					}
				}
			}
			else
			{
				Item.FallbackWrap.Refresh();
				foreach (ObservableCollection<DocumentNode> cN in Item.ChildListeners)
				{
					if (cN.Count > 0)
						cN[0].Parent.Refresh();
				}
			}
			_isRefreshing = false;
		}

		/// <summary>
		/// Readies the subtree for a rendering of its own (SchemaDocumentWindow, PopupReaderWindow):
		/// the blocks generated for another view are dropped, since an element stands in one
		/// document only.
		/// </summary>
		public void Prepare()
		{
			// Host is held weakly, so clearing it only drops this node's link to its previous
			// rendering element.
			Host = null;
			foreach (DocumentNode n in Children)
				n.Prepare();
		}

		/// <summary>
		/// Set on the node that a window of its own renders from.
		/// </summary>
		public bool IsRoot { get; set; }

		/// <summary>
		/// Collects the collapsed ancestors going up, then expands them from the outermost down,
		/// because the stack pops the highest ancestor first. Ancestors that are already expanded
		/// are left alone.
		/// </summary>
		public void ExpandAncestors()
		{
			DocumentNode par = Parent;
			Stack<DocumentNode> stk = new Stack<DocumentNode>();
			while (par != null)
			{
				if (!par.IsExpanded)
					stk.Push(par);
				par = par.Parent;
			}
			while (stk.Count > 0)
			{
				par = stk.Pop();
				par.IsExpanded = true;
			}
		}

		/// <summary>
		/// For each owned, non-placeholder node with a ContentId, adds every other container
		/// indexed under the same key to the container's LinkedNodes. The table is passed in,
		/// normally DocumentStore.NodesByKey, while links always resolve against SourcesByKey.
		/// Reference nodes and their subtrees are skipped.
		/// </summary>
		public void ResolveReferences(Dictionary<string, List<NodeContainer>> table)
		{
			if (IsReference)
				return;
			if (!String.IsNullOrEmpty(Item.ContentId) && !Item.IsPlaceholder)
			{
				List<NodeContainer> cNodes;
				if (table.TryGetValue(Item.ContentId, out cNodes))
				{
					foreach (NodeContainer cN in cNodes)
					{
						if (cN != Item)
							Item.LinkedNodes.Add(cN);
					}
				}
			}
			foreach (DocumentNode n in Children)
			{
				if (!n.IsReference)
					n.ResolveReferences(table);
			}
			if (Links != null)
			{
				foreach (ContentItem n in Links)
				{
					n.ResolveReferences(DocumentStore.SourcesByKey);
				}
			}
		}

		/// <summary>
		/// Starts a numbering pass with fresh per-context counters. DocumentStore.KeyCounts is not
		/// reset here, so it keeps accumulating across passes.
		/// </summary>
		public void AssignSequenceNumbers()
		{
			Dictionary<string, int> dct = new Dictionary<string, int>();
			AssignSequenceNumbers(dct);
		}

		/// <summary>
		/// Pre-order numbering: a node takes its number before its children are visited, so a
		/// FieldCounter below a Field already finds that Field's counter set. Each context numbers
		/// from 1 in document order. Two FieldRun nodes in context "fig" get Counter 1 and 2, and a
		/// third in an empty context becomes "global" with 1.
		/// </summary>
		public void AssignSequenceNumbers(Dictionary<string, int> dct)
		{
			switch (NodeType.Kind)
			{
				case NodeKind2.FieldRun:
					FieldRunProperties dSet = Item.Properties as FieldRunProperties;
					if (dSet != null)
					{
						if (String.IsNullOrEmpty(dSet.Context))
							dSet.Context = "global";
						if (!DocumentStore.KeyCounts.ContainsKey(dSet.Context))
							DocumentStore.KeyCounts.Add(dSet.Context, 1);
						else
							DocumentStore.KeyCounts[dSet.Context]++;
						int idx;
						if (!dct.TryGetValue(dSet.Context, out idx))
						{
							idx = 1;
							dct.Add(dSet.Context, idx);
						}
						dSet.Counter = idx;
						dct[dSet.Context] = idx + 1;
					}
					else
						Item.Properties = new FieldRunProperties();
					// Add to name table
					if (!DocumentStore.NodesByName.ContainsKey(Id))
						DocumentStore.NodesByName.Add(Id, this);
					break;
				case NodeKind2.Field:
					FieldProperties iSet = Item.Properties as FieldProperties;
					if (iSet != null)
					{
						if (String.IsNullOrEmpty(iSet.Context))
							iSet.Context = "global";
						if (!DocumentStore.KeyCounts.ContainsKey(iSet.Context))
							DocumentStore.KeyCounts.Add(iSet.Context, 1);
						else
							DocumentStore.KeyCounts[iSet.Context]++;
						int idx;
						if (!dct.TryGetValue(iSet.Context, out idx))
						{
							idx = 1;
							dct.Add(iSet.Context, idx);
						}
						iSet.Counter = idx;
						dct[iSet.Context] = idx + 1;
					}
					else
						Item.Properties = new FieldProperties();
					// Add to name table
					if (!DocumentStore.NodesByName.ContainsKey(Id))
						DocumentStore.NodesByName.Add(Id, this);
					break;
				case NodeKind2.FieldCounter:
					if (Links.Count > 0)
					{
						// Climbs to the nearest enclosing Field or FieldRun. If it reaches Root
						// first, no case below matches and nothing is written. Parent must be
						// non-null all the way up.
						DocumentNode stP = Parent;
						while (stP.NodeType.Kind != NodeKind2.Root && stP.NodeType.Kind != NodeKind2.FieldRun && stP.NodeType.Kind != NodeKind2.Field)
							stP = stP.Parent;
						switch (stP.NodeType.Kind)
						{
							case NodeKind2.Field:
								FieldProperties incSet = stP.Item.Properties as FieldProperties;
								if (incSet != null)
									PushCounterValue(incSet.Context, incSet.Counter);
								break;
							case NodeKind2.FieldRun:
								FieldRunProperties setSet = stP.Item.Properties as FieldRunProperties;
								if (setSet != null)
									PushCounterValue(setSet.Context, setSet.Counter);
								break;
						}
					}
					break;
			}
			foreach (DocumentNode n in Children)
			{
				if (!n.IsReference)
					n.AssignSequenceNumbers(dct);
			}
		}

		/// <summary>
		/// Writes the number as text into the first link's content. IsUpdating is raised around
		/// SetValue and IsSynced set afterwards; nothing happens for other kinds or when there are
		/// no links.
		/// </summary>
		public void PushCounterValue(string context, int current)
		{
			if (NodeType.Kind == NodeKind2.FieldCounter && Links.Count > 0)
			{
				Links[0].Item.IsUpdating = true;
				Links[0].Item.SetValue(ContentNode.TextProperty, current.ToString());
				Links[0].Item.IsUpdating = false;
				Links[0].Item.IsSynced = true;
			}
		}

		/// <summary>
		/// Fills each FieldReference with the number of its target. The target is looked up in
		/// NodesByName and otherwise found by searching the current page, then cached there. Fields
		/// and FieldRuns yield the counters assigned by AssignSequenceNumbers, and Groups yield the
		/// number from DocumentStore.BuildNodeNumber.
		/// </summary>
		public void ResolveReferenceNumbers()
		{
			if (NodeType.Kind == NodeKind2.FieldReference)
			{
				FieldReferenceProperties p = Item.Properties as FieldReferenceProperties;
				if (p != null)
				{
					DocumentNode rN;
					if (!DocumentStore.NodesByName.TryGetValue(p.Id, out rN))
					{
						rN = DocumentStore.CurrentPage.FindById(p.Id);
						if (rN != null)
							DocumentStore.NodesByName.Add(rN.Id, rN);
					}
					if (rN != null)
					{
						if (rN.NodeType.Kind == NodeKind2.FieldRun)
						{
							FieldRunProperties setSet = rN.Item.Properties as FieldRunProperties;
							if (setSet != null)
								PushReferenceValue(setSet.Context, setSet.Counter);
						}
						else if (rN.NodeType.Kind == NodeKind2.Field)
						{
							FieldProperties incSet = rN.Item.Properties as FieldProperties;
							if (incSet != null)
								PushReferenceValue(incSet.Context, incSet.Counter);
						}
						else if (rN.NodeType.Kind == NodeKind2.Group)
							PushReferenceValue(rN.NodeType.Kind.ToString(), DocumentStore.BuildNodeNumber(rN));
					}
				}
			}
			foreach (DocumentNode n in Children)
			{
				if (!n.IsReference)
					n.ResolveReferenceNumbers();
			}
		}

		public void PushReferenceValue(string context, int current)
		{
			if (NodeType.Kind == NodeKind2.FieldReference && Links.Count > 0)
			{
				Links[0].Item.IsUpdating = true;
				Links[0].Item.SetValue(ContentNode.TextProperty, current.ToString());
				Links[0].Item.IsUpdating = false;
				Links[0].Item.IsSynced = true;
			}
		}

		/// <summary>
		/// The same write as the integer overload, but with text already formatted by the caller,
		/// such as a group number.
		/// </summary>
		public void PushReferenceValue(string context, string ID)
		{
			if (NodeType.Kind == NodeKind2.FieldReference && Links.Count > 0)
			{
				Links[0].Item.IsUpdating = true;
				Links[0].Item.SetValue(ContentNode.TextProperty, ID);
				Links[0].Item.IsUpdating = false;
				Links[0].Item.IsSynced = true;
			}
		}

		public void Load(PageEntry data)
		{
			Load(null, data);
		}

		/// <summary>
		/// Builds this node and its owned subtree from a stored entry and registers the container
		/// in the DocumentStore tables. Updates are suppressed on the container while it is filled.
		/// Reference children and links are skipped here, but the position counter still advances,
		/// so Order keeps the stored position for LoadLinks to fill in the gaps later.
		/// </summary>
		public void Load(CultureContext localizer, PageEntry data)
		{
			Id = data.ID;
			Item.SuppressUpdates = true;
			Item.Localizer = localizer;
			Item.Id = data.Data.ID;
			Item.FallbackWrap = this;
			IsReference = false;
			Item.ContentId = data.Data.ContentId;
			// Picks the child type matching the stored kind. SingleOrDefault gives null when none
			// matches and throws when several do.
			NodeType = Item.ChildTypes.Where(d => d.Kind == data.Data.NodeType).SingleOrDefault();
			Item.Properties = data.Data.Properties;
			Item.Settings = data.Data.Settings;

			ObservableCollection<DocumentNode> cn = new ObservableCollection<DocumentNode>();
			int lord;
			if (data.Data.Children != null)
			{
				lord = 0;
				foreach (PageEntry cd in data.Data.Children)
				{
					if (!cd.IsReference)
					{
						DocumentNode node = new DocumentNode();
						// The child's container is attached to this one before the child loads, so
						// the child's own Load can already reach this container's data binding.
						node.Item = new NodeContainer();
						node.Item.AttachToContainer(Item);
						node.Item.Content.Title = Item.DataBinding.Title;
						node.Load(localizer, cd);
						node.Order = lord;
						// Stored entries must be in their Order sequence; the assert checks that
						// position and counter agree.
						Debug.Assert(lord == cd.Order);
						node.IsReference = false;
						node.Parent = this;
						cn.Add(node);
					}
					lord++;
				}
			}
			// Assigning through the Children setter wires the change handler and parent links. The
			// collection is then registered as a listener, so later inserts and removals in other
			// copies of this container reach it.
			Children = cn;
			if (NodeType.Kind == NodeKind2.SubFolder || NodeType.Kind == NodeKind2.Page)
			{
				foreach (DocumentNode child in cn)
				{
					child.Item.ChildTypes.Clear();
					child.NodeType = child.Item.ChildTypes.Where(ta => ta.Kind == child.NodeType.Kind).SingleOrDefault();
				}
			}
			Item.ChildListeners.Add(cn);
			HasChildren = cn.Count > 0;

			ObservableCollection<ContentItem> ln = new ObservableCollection<ContentItem>();
			if (data.Data.Links != null && data.Data.Links.Length > 0)
			{
				lord = 0;
				foreach (LinkData ld in data.Data.Links)
				{
					if (!ld.IsReference)
					{
						// Owned links are built here; reference links wait for LoadLinks, but
						// their positions are still counted.
						ContentItem link = new ContentItem();
						link.Id = ld.ID;
						link.Item = new ContentNode();
						link.Item.InstanceId = ld.Data.ID;
						link.Item.NodeType = ld.Data.NodeType;
						link.Order = lord;
						link.Item.SetValue(ContentNode.MimeTypeProperty, ld.Data.MimeType);
						link.Item.AttachToContainer(Item);
						link.Load(localizer, ld);
						ln.Add(link);
					}
					lord++;
				}
			}
			Links = ln;
			Item.LinkListeners.Add(ln);
			HasLinks = ln.Count > 0;

			// The display name comes from the localizer when one is given. Otherwise it comes from
			// the page's resource converter, keyed either by the GUID derived from ContentId when
			// file resources are used or by "RS_" plus ContentId, so ContentId "42" reads "RS_42".
			// The content's own lookup key and decoder replace the converter's when either is set.
			Item.SuppressUpdates = true;
			Item.Content.Title = Item.DataBinding.Title;
			if (localizer != null)
			{
				localizer.LoadContent(Item.Content);
				Item.SetValue(NodeContainer.NameProperty, Item.Content.Text);
			}
			else
			{
				LocalizedResources conv = DocumentStore.GetPageConverter(Item.DataBinding);
				SharedContentItem content = Item.Content;
				if (content.LookupKey != null || content.Decoder != null)
				{
					conv.Decoder = content.Decoder;
					conv.Key = content.LookupKey;
				}
				string ordResult;
				if (DocumentStore.UseFileResources)
					ordResult = DocumentStore.ResourceIdToGuid(Item.ContentId);
				else
					ordResult = "RS_" + Item.ContentId;
				Item.SetValue(NodeContainer.NameProperty, conv.GetString(ordResult));
			}
			Item.SuppressUpdates = false;

			// The entry is kept so LoadLinks can read the reference entries in a second pass.
			Item.Data = data.Data;

			// Indexes the container by ContentId and, when set, by FileId. Several containers may
			// share a key; the removal path in the change handlers undoes these entries.
			List<NodeContainer> lst;
			if (!DocumentStore.NodesByKey.TryGetValue(Item.ContentId, out lst))
			{
				lst = new List<NodeContainer>();
				DocumentStore.NodesByKey.Add(Item.ContentId, lst);
			}
			lst.Add(Item);

			if (!String.IsNullOrEmpty(Item.Settings.FileId))
			{
				List<NodeContainer> ordList;
				if (!DocumentStore.ResolvedNodesByKey.TryGetValue(Item.Settings.FileId, out ordList))
				{
					ordList = new List<NodeContainer>();
					DocumentStore.ResolvedNodesByKey.Add(Item.Settings.FileId, ordList);
				}
				ordList.Add(Item);
			}
			Item.SuppressUpdates = false;
		}

		/// <summary>
		/// A second pass, run after Load, that inserts reference children and links at their stored
		/// positions. Each entry's ReferencedItem must already be set, or the insert handler finds
		/// no container. With stored children [owned0, ref1, owned2], Load leaves [owned0, owned2],
		/// and this pass inserts ref1 at index 1.
		/// </summary>
		public void LoadLinks()
		{
			int lord;
			if (Item.Data.Children != null && Item.Data.Children.Where(d => d.IsReference).Count() > 0)
			{
				lord = 0;
				foreach (PageEntry cd in Item.Data.Children)
				{
					if (cd.IsReference)
					{
						DocumentNode node = new DocumentNode();
						node.Id = cd.ID;
						node.IsReference = true;
						node.Order = lord;
						Debug.Assert(lord == cd.Order);
						node.Item = cd.Data.ReferencedItem as NodeContainer;
						node.Parent = this;
						// Inserting raises the change handler, which records the weak reference,
						// sets Parent, rebuilds the views and mirrors the insert into other
						// listener collections.
						if (lord == Children.Count)
							Children.Add(node);
						else
							Children.Insert(lord, node);
						// Builds the reference node's own copy of the subtree below it.
						BuildListenerNodes(node, cd);
					}
					lord++;
				}
				HasChildren = true;
			}

			if (Item.Data.Links != null && Item.Data.Links.Where(d => d.IsReference).Count() > 0)
			{
				lord = 0;
				foreach (LinkData ld in Item.Data.Links)
				{
					if (ld.IsReference)
					{
						ContentItem link = new ContentItem();
						link.IsReference = true;
						Debug.Assert(lord == ld.Order);
						link.Order = lord;
						link.LoadLinks(ld);
						if (lord == Links.Count)
							Links.Add(link);
						else
							Links.Insert(lord, link);
					}
					lord++;
				}
				HasLinks = true;
			}

			// Recurses only into owned children; reference subtrees are built entirely by
			// BuildListenerNodes.
			foreach (DocumentNode n in Children)
			{
				if (!n.IsReference)
					n.LoadLinks();
			}
		}

		/// <summary>
		/// Recomputes display names for the owned subtree using the same rules as Load: the
		/// container's localizer if it has one, otherwise the page converter and resource key.
		/// Reference children and links are skipped, since their owners localize them.
		/// </summary>
		public void Localize(CultureInfo culture)
		{
			Item.SuppressUpdates = true;
			if (Item.Localizer != null)
			{
				Item.Localizer.LoadContent(Item.Content);
				Item.SetValue(NodeContainer.NameProperty, Item.Content.Text);
			}
			else
			{
				LocalizedResources conv = DocumentStore.GetPageConverter(Item.DataBinding);
				SharedContentItem content = Item.Content;
				if (content.LookupKey != null || content.Decoder != null)
				{
					conv.Decoder = content.Decoder;
					conv.Key = content.LookupKey;
				}
				string ordResult;
				if (DocumentStore.UseFileResources)
					ordResult = DocumentStore.ResourceIdToGuid(Item.ContentId);
				else
					ordResult = "RS_" + Item.ContentId;
				Item.SetValue(NodeContainer.NameProperty, conv.GetString(ordResult));
			}
			Item.SuppressUpdates = false;
			foreach (DocumentNode n in Children)
			{
				if (!n.IsReference)
					n.Localize(culture);
			}
			foreach (ContentItem n in Links)
			{
				if (!n.IsReference)
					n.Localize(culture);
			}
		}

		/// <summary>
		/// Recursively builds reference nodes that copy an entry's children and links, then
		/// registers each node's Children and Links with its container's ChildListeners and
		/// LinkListeners. Because each collection is registered only after it has been filled, its
		/// growing length takes no part in the listener length comparison while it is built. Parent
		/// is set by the children change handler when each child is added.
		/// </summary>
		private static void BuildListenerNodes(DocumentNode node, PageEntry entry)
		{
			if (entry.Data.Children != null)
			{
				foreach (PageEntry cd in entry.Data.Children)
				{
					DocumentNode child = new DocumentNode();
					child.Id = cd.ID;
					child.IsReference = true;
					child.Item = cd.Data.ReferencedItem as NodeContainer;
					child.Order = cd.Order;
					node.Children.Add(child);
					BuildListenerNodes(child, cd);
				}
			}
			node.Item.ChildListeners.Add(node.Children);
			if (entry.Data.Links != null)
			{
				foreach (LinkData ld in entry.Data.Links)
				{
					ContentItem link = new ContentItem();
					link.IsReference = true;
					link.LoadLinks(ld);
					node.Links.Add(link);
				}
			}
			node.Item.LinkListeners.Add(node.Links);
		}
	}
}
