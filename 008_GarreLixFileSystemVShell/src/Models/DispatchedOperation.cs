using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// A set of a shell node whose nodes are read when it is first expanded or loaded, on the dispatcher a
	/// caller names: the source items (from Loader, else the entries of the grouped set 007's API.LoadSet
	/// filled) become nodes made by the owner node (CreateInstance, under a ParentKey of this set, its kind and
	/// the item's tag), placed on pages (Entries/Pages: the set's groups, else PageSize nodes a page) and listed
	/// in Items. Reset/Clear empties it; Reload reads it again.
	/// </summary>
	public partial class DispatchedOperation : DataNode, ISetRecord
	{
		/// <summary>
		/// Makes the tag a node shows for a source item that is not a tag itself (the data providers' records):
		/// the hub sets it when it loads the data providers (VirtualShellManager.SetUpHub: ProviderNodeSets.TagOf).
		/// An item without a tag gets no node.
		/// </summary>
		public static Func<DataNode, object, INodeItem> TagSource { get; set; }

		readonly ObservableCollection<FolderEntry> _entries = new ObservableCollection<FolderEntry>();
		readonly ObservableCollection<PageItem> _pages = new ObservableCollection<PageItem>();
		ISetRecord _record = null;
		DispatcherOperation _pending = null;

		public DispatchedOperation()
		{
		}

		public DispatchedOperation(NodeKind kind, NodeKind sourceKind, string location)
			: base(kind, sourceKind, location)
		{
		}

		/// <summary>
		/// The source items of the set, when they are not the entries of a grouped set.
		/// </summary>
		public Func<DispatchedOperation, IEnumerable<object>> Loader { get; set; }

		/// <summary>
		/// The kinds of node this set lists (all when null); CloneAs sets it.
		/// </summary>
		public NodeKind[] AcceptedKinds { get; set; }

		public ObservableCollection<FolderEntry> Entries { get { return _entries; } }


		/// <summary>
		/// The node the set belongs to, which the operations on the set act on.
		/// </summary>
		public TreeNodeBase Target { get { return Owner; } }

		/// <summary>
		/// Whether the set is shown in a context (its node is).
		/// </summary>
		public bool HasContext
		{
			get { return Owner != null && Owner.Context != null; }
		}

		/// <summary>
		/// The size of the set's pages, and the most pages it is read into (0: no limit).
		/// </summary>
		public int DefaultPageSize { get { return PageSize; } set { PageSize = value; } }

		public int PageLimit { get; set; }

		/// <summary>
		/// Whether a node being dragged may be dropped on the set (the node tree sets both while it drags).
		/// </summary>
		public bool IsDropAllowed { get; set; }

		public bool IsDropDenied { get; set; }

		/// <summary>
		/// Whether the set's content is shown (null: not said, shown).
		/// </summary>
		public bool? IsContentVisible { get; set; }

		/// <summary>
		/// The set's pages (its Entries, read as pages).
		/// </summary>
		public ObservableCollection<PageItem> Pages { get { return _pages; } }

		public bool IsPopulated { get; private set; }

		public bool IsCompleted { get { return IsPopulated; } }

		public bool ChildrenLoaded { get { return IsPopulated; } }

		public new bool IsLoaded { get { return IsPopulated; } }

		/// <summary>
		/// A set that has been read can be read again.
		/// </summary>
		public bool CanRefresh { get { return IsPopulated; } }

		/// <summary>
		/// A read handed to another thread's dispatcher can be called off while it waits there.
		/// </summary>
		public bool CanCancel
		{
			get { return _pending != null && _pending.Status == DispatcherOperationStatus.Pending; }
		}

		/// <summary>
		/// Whether the set fits the node it hangs under, and whether it is to be read again (the hub's
		/// ShouldReloadNode sets both).
		/// </summary>
		public bool IsCompatible { get; set; }

		public bool IsStale { get; set; }

		/// <summary>
		/// The record the set stands for (a store's kinds, its root ...): the one given, else the set itself;
		/// SetLoaded(false) on it has the set read again.
		/// </summary>
		public ISetRecord Record
		{
			get { return _record ?? this; }
			set { _record = value; }
		}

		void ISetRecord.SetLoaded(bool loaded)
		{
			if (loaded)
				Populate(null);
			else
				Clear();
		}

		public bool IsHighlighted { get; set; }

		public bool IsShared { get; set; }

		public bool HasModel { get; set; }

		/// <summary>
		/// The plug-in step (ProcessSettings) made current on the set: a step's IsCurrent makes it so. Typed as
		/// its base, DependencyObject, as ProcessSettings stays out of the build until the 008 cluster comes in
		/// whole (our choice).
		/// </summary>
		public System.Windows.DependencyObject CurrentProcess { get; set; }

		/// <summary>
		/// Expanding the set reads it, once.
		/// </summary>
		public new bool IsExpanded
		{
			get { return base.IsExpanded; }
			set
			{
				base.IsExpanded = value;
				if (value && !IsPopulated)
					Populate(null);
			}
		}

		/// <summary>
		/// Reads the set now (when not read yet) and calls callback.
		/// </summary>
		public void Populate(AsyncCallback callback)
		{
			if (!IsPopulated)
				Fill();

			if (callback != null)
			{
				CompletedAsyncResult result = new CompletedAsyncResult();
				result.AsyncState = new WeakReference(this);
				callback(result);
			}
		}

		/// <summary>
		/// Reads the set on dispatcher (at once when called on its thread, or without one) and then calls
		/// callback there. The result's AsyncState is a weak reference to the set.
		/// </summary>
		public IAsyncResult LoadAsync(Dispatcher dispatcher, AsyncCallback callback)
		{
			CompletedAsyncResult result = new CompletedAsyncResult();
			result.AsyncState = new WeakReference(this);
			Action load = () =>
			{
				_pending = null;
				Populate(callback);
			};
			if (dispatcher == null || dispatcher.CheckAccess())
				load();
			else
				_pending = dispatcher.BeginInvoke(load);
			return result;
		}

		public IAsyncResult BeginLoad(Dispatcher dispatcher, AsyncCallback callback)
		{
			return LoadAsync(dispatcher, callback);
		}

		public IAsyncResult BeginLoad(AsyncCallback callback)
		{
			return LoadAsync(null, callback);
		}

		/// <summary>
		/// Reads the set now, when it has not been read.
		/// </summary>
		public void EnsureLoaded()
		{
			Populate(null);
		}

		/// <summary>
		/// Calls off a read that waits on another thread's dispatcher.
		/// </summary>
		public void Cancel()
		{
			if (CanCancel)
				_pending.Abort();
			_pending = null;
		}

		/// <summary>
		/// Reads the set again and then calls callback.
		/// </summary>
		public IAsyncResult BeginRefresh(AsyncCallback callback)
		{
			Clear();
			return LoadAsync(null, callback);
		}

		public void Refresh()
		{
			Reload();
		}

		/// <summary>
		/// Runs the set (reads it again) on dispatcher, then calls callback.
		/// </summary>
		public IAsyncResult Execute(Dispatcher dispatcher, AsyncCallback callback)
		{
			Clear();
			return LoadAsync(dispatcher, callback);
		}

		/// <summary>
		/// Shows the set: its node and the set are expanded (the set read) and the set selected, then callback
		/// runs on dispatcher.
		/// </summary>
		public IAsyncResult BringIntoView(Dispatcher dispatcher, AsyncCallback callback)
		{
			if (Owner != null)
				Owner.IsExpanded = true;
			base.IsExpanded = true;
			IsSelected = true;
			return LoadAsync(dispatcher, callback);
		}

		public IAsyncResult BeginInvoke(Dispatcher dispatcher, AsyncCallback callback)
		{
			return LoadAsync(dispatcher, callback);
		}

		public override IAsyncResult LoadChildrenAsync(Dispatcher dispatcher, AsyncCallback callback)
		{
			return LoadAsync(dispatcher, callback);
		}

		public void ResetItems()
		{
			Clear();
		}

		/// <summary>
		/// Empties the set, so that the next expand or load reads it again.
		/// </summary>
		public void Clear()
		{
			foreach (TreeNodeBase node in Items.ToArray())
				node.Dispose();
			Items.Clear();
			_entries.Clear();
			_pages.Clear();
			IsPopulated = false;
		}

		/// <summary>
		/// Reads the set again.
		/// </summary>
		public void Reload()
		{
			Clear();
			Populate(null);
		}

		/// <summary>
		/// A copy of the set (same owner, kinds, location and source) that lists only nodes of kinds.
		/// </summary>
		public DataNode CloneAs(NodeKind[] kinds)
		{
			DispatchedOperation clone = new DispatchedOperation(Kind, SourceKind, Location);
			clone.Name = Name;
			clone.Owner = Owner;
			clone.PageSize = PageSize;
			clone.Loader = Loader;
			clone.IsShared = IsShared;
			clone.HasModel = HasModel;
			clone.AcceptedKinds = kinds;
			clone.__1583061360 = __1583061360;
			clone._342056737 = _342056737;
			clone._693026815.AddRange(_693026815);
			clone._2132967262.AddRange(_2132967262);
			return clone;
		}

		private void Fill()
		{
			if (Loader != null)
			{
				FolderEntry page = null;
				foreach (object source in Loader(this) ?? Enumerable.Empty<object>())
				{
					if (page == null || (PageSize > 0 && page.Items.Count >= PageSize))
					{
						if (PageLimit > 0 && _entries.Count >= PageLimit) break;
						page = AddEntry(null);
					}
					AddNode(page, source);
				}
			}
			else if (_693026815.Count > 0)
			{
				foreach (_2130225802 group in _693026815)
				{
					FolderEntry page = AddEntry(group.Name ?? group.Title);
					foreach (__874940474 entry in group._2132967262)
						AddNode(page, entry.__1583061360);
				}
			}
			else if (_2132967262.Count > 0)
			{
				FolderEntry page = AddEntry(null);
				foreach (__874940474 entry in _2132967262)
					AddNode(page, entry.__1583061360);
			}

			if (_entries.Count > 0 && !_entries.Any(d => d.IsCurrent))
				_entries[0].IsCurrent = true;

			IsPopulated = true;
		}

		private FolderEntry AddEntry(string name)
		{
			FolderEntry entry = new FolderEntry(this);
			entry.Name = name ?? Name;
			entry.Index = _entries.Count;
			_entries.Add(entry);
			_pages.Add(entry);
			return entry;
		}

		/// <summary>
		/// Makes a node of a set that has no owner node (a root set the hub loads): the shell's node (set with the
		/// cluster, TreeNodeBase.Selection.cs).
		/// </summary>
		public static Func<PageItem, ParentKey, TreeNodeBase> NodeFactory { get; set; }

		private void AddNode(FolderEntry page, object source)
		{
			source = RecordOf(source);

			INodeItem tag = source as INodeItem;
			if (tag == null && TagSource != null)
				tag = TagSource(this, source);
			if (tag == null) return;

			ParentKey key = new ParentKey(this, Kind, tag);
			TreeNodeBase owner = Owner;
			TreeNodeBase node = owner != null ? owner.CreateInstance(null, page, key)
				: NodeFactory != null ? NodeFactory(page, key) : null;
			if (node == null) return;
			if (AcceptedKinds != null && !AcceptedKinds.Contains(node.Kind)) return;

			page.Items.Add(node);
			Items.Add(node);
		}
	}
}
