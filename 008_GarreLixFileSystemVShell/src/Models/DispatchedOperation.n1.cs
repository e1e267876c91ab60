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
	public class DispatchedOperation : DataNode, ISetRecord
	{
		/// <summary>
		/// Makes the tag a node shows for a source item that is not a tag itself (the data providers' records).
		/// Our choice: the first commit does not show where the tags are made; an item without a tag gets no node.
		/// </summary>
		public static Func<DataNode, object, INodeItem> TagSource { get; set; }

		readonly ObservableCollection<FolderEntry> _entries = new ObservableCollection<FolderEntry>();
		readonly ObservableCollection<PageItem> _pages = new ObservableCollection<PageItem>();
		readonly ObservableCollection<TreeNodeBase> _items = new ObservableCollection<TreeNodeBase>();
		ISetRecord _record = null;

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
		/// The set's nodes, over all its pages (the page host's untyped Items stay for its own notifications).
		/// </summary>
		public new ObservableCollection<TreeNodeBase> Items { get { return _items; } }

		/// <summary>
		/// The set's pages (its Entries, read as pages).
		/// </summary>
		public ObservableCollection<PageItem> Pages { get { return _pages; } }

		public bool IsPopulated { get; private set; }

		public bool IsCompleted { get { return IsPopulated; } }

		public bool ChildrenLoaded { get { return IsPopulated; } }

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
			Action load = () => Populate(callback);
			if (dispatcher == null || dispatcher.CheckAccess())
				load();
			else
				dispatcher.BeginInvoke(load);
			return result;
		}

		public IAsyncResult BeginInvoke(Dispatcher dispatcher, AsyncCallback callback)
		{
			return LoadAsync(dispatcher, callback);
		}

		public IAsyncResult LoadChildrenAsync(Dispatcher dispatcher, AsyncCallback callback)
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
			foreach (TreeNodeBase node in _items.ToArray())
				node.Dispose();
			_items.Clear();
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
						page = AddEntry(null);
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

		private void AddNode(FolderEntry page, object source)
		{
			INodeItem tag = source as INodeItem;
			if (tag == null && TagSource != null)
				tag = TagSource(this, source);

			TreeNodeBase owner = Owner;
			if (tag == null || owner == null) return;

			TreeNodeBase node = owner.CreateInstance(null, page, new ParentKey(this, Kind, tag));
			if (AcceptedKinds != null && !AcceptedKinds.Contains(node.Kind)) return;

			page.Items.Add(node);
			_items.Add(node);
		}
	}
}
