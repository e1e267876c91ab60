using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The account systems (LinkRecord rows: ShareItem before the sync view is initialized, LinkItem
	/// after) as LinkNode entries on ShareGroup pages. The hub holds one (FileSystemSyncView.ShareTree):
	/// the records the data context hands over come in through AddItems (new nodes, into CurrentGroup)
	/// and UpdateItems (changed ones), and a role finds its account system in it by key
	/// (FindItemByName). The nodes reload their record through it by key (LinkNode.OwnerContext).
	/// Reload cuts the held nodes, through the filter Mode, into pages of CurrentPageIndex nodes.
	/// </summary>
	public class AccountSystemRefCollection : DependencyObject, IPagedDocument, AccountSystemRefCollection.IOwnerContext
	{
		/// <summary>
		/// Where a LinkNode finds its record again by key.
		/// </summary>
		public interface IOwnerContext
		{
			LinkRecord LoadEntity(string key);
		}

		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(AccountSystemRefCollection), new UIPropertyMetadata(0));

		private int pageSize = 50;
		private int windowSize = 20;
		private List<WeakReference> observers = new List<WeakReference>();
		private ObservableCollection<ShareGroup> groups = new ObservableCollection<ShareGroup>();
		private List<LinkNode> nodes = new List<LinkNode>();
		private List<FileNode> sortNodes = new List<FileNode>();
		private FileNode selectedNode = null;
		private FilterCriterion[] criteria = null;
		private FilterExpression filter = null;
		private readonly LinkQuery query = new LinkQuery();

		/// <summary>
		/// The filter over the account system records.
		/// </summary>
		private class LinkQuery : QueryBase<LinkRecord>
		{
		}

		/// <summary>
		/// The page new nodes go to.
		/// </summary>
		public ShareGroup CurrentGroup { get; set; }

		public ObservableCollection<ShareGroup> Groups
		{
			get { return groups; }
		}

		/// <summary>
		/// The page size.
		/// </summary>
		public int CurrentPageIndex
		{
			get { return pageSize; }
			set { pageSize = value; }
		}

		/// <summary>
		/// How many pages a node's own lists load at once (the nodes read it from their page's
		/// document).
		/// </summary>
		public int PageWindow
		{
			get { return windowSize; }
			set { windowSize = value; }
		}

		public List<WeakReference> Observers
		{
			get { return observers; }
			set { }
		}

		public int ItemCount
		{
			get { return groups.Sum(g => g.Items.Count); }
		}

		public int PageCount
		{
			get
			{
				if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke((DispatcherOperationCallback)(v => GetValue(PageCountProperty)), new object[] { null });
				return (int)GetValue(PageCountProperty);
			}
			set
			{
				if (PageCount != value) SetValue(PageCountProperty, value);
			}
		}

		/// <summary>
		/// True while a page follows the current one.
		/// </summary>
		public bool CanUndo
		{
			get { return CurrentGroup != null && groups.IndexOf(CurrentGroup) < groups.Count - 1; }
		}

		/// <summary>
		/// True while a page stands before the current one.
		/// </summary>
		public bool CanRedo
		{
			get { return CurrentGroup != null && groups.IndexOf(CurrentGroup) > 0; }
		}

		/// <summary>
		/// The text of the applied filter.
		/// </summary>
		public string Title
		{
			get { return query.FilterPath; }
			set { query.FilterPath = value ?? ""; }
		}

		/// <summary>
		/// The collection has no sort columns of its own: its nodes keep the order they came in.
		/// </summary>
		public IOrderedEnumerable<FileNode> SortedItems
		{
			get { return sortNodes.OrderByDescending(d => d.SortKey); }
		}

		/// <summary>
		/// Builds the collection's column nodes, which PagedRecordView's AccountSystemRef sort offers as the
		/// columns to sort through the link by. No file holds a query or a column stage over the account
		/// systems' columns (AccountSysID, SystemName), nor a current-table stage for them, so the list is
		/// built empty whether or not the current table is asked for.
		/// </summary>
		public void BuildElements(bool includeCurrentTable = false)
		{
			sortNodes = new List<FileNode>();
		}

		/// <summary>
		/// BuildElements under the name FileListControl4's AccountSystemRef column calls it by.
		/// </summary>
		public void Load(bool includeCurrentTable = false)
		{
			BuildElements(includeCurrentTable);
		}

		public FileNode CurrentItem
		{
			get { return selectedNode; }
			set { selectedNode = value; }
		}

		public bool IsDirty
		{
			get { return nodes.Any(d => d.IsDirty); }
		}

		public FilterCriterion[] Slots
		{
			get
			{
				if (criteria == null) criteria = new FilterCriterion[0];
				return criteria;
			}
		}

		/// <summary>
		/// The filter: setting it pages the nodes again through it; clearing it also empties Title.
		/// </summary>
		public FilterExpression Mode
		{
			get { return filter; }
			set
			{
				filter = value;
				Reload();
				if (value == null) Title = "";
			}
		}

		public Action Changed { get; set; }

		public IPageSource LastPage
		{
			get { return groups.Count == 0 ? null : groups[groups.Count - 1]; }
		}

		public string GetKeyFor(FilterExpression expression)
		{
			if (expression == null) return "";
			string text;
			expression.ToExpression(Expression.Parameter(typeof(LinkRecord), "d"), out text);
			return text ?? "";
		}

		public FileNode FindItem(string key)
		{
			return SortedItems.FirstOrDefault(d => d.Name == key);
		}

		/// <summary>
		/// The node of the account system with this key (its AccountSysID), or null.
		/// </summary>
		public LinkNode FindItemByName(string key)
		{
			if (key == null) return null;
			return nodes.FirstOrDefault(d => d.Key == key);
		}

		public LinkRecord LoadEntity(string key)
		{
			if (key == null) return null;
			LinkNode node = nodes.FirstOrDefault(d => d.Key == key);
			return node == null ? null : node.Entity;
		}

		/// <summary>
		/// Pages the held nodes again, through the filter, into pages of CurrentPageIndex nodes; the
		/// first page becomes the current one.
		/// </summary>
		public void Reload()
		{
			query.ApplyFilter(filter);
			IEnumerable<LinkNode> shown = nodes;
			if (query.FilterPredicate != null)
				shown = nodes.Where(d => d.Entity != null && query.FilterPredicate(d.Entity));
			List<LinkNode> list = shown.ToList();
			groups.Clear();
			int size = pageSize > 0 ? pageSize : 1;
			for (int i = 0; i == 0 || i * size < list.Count; i++)
			{
				ShareGroup group = NewGroup();
				foreach (LinkNode node in list.Skip(i * size).Take(size))
				{
					node.Page = group;
					group.Items.Add(node);
				}
				groups.Add(group);
			}
			CurrentGroup = groups[0];
			PageCount = groups.Count;
			if (Changed != null) Changed();
		}

		private ShareGroup NewGroup()
		{
			ShareGroup group = new ShareGroup();
			group.PageCount = groups.Count;
			group.Document = this;
			return group;
		}

		/// <summary>
		/// New nodes go into the current page (a first page is made when there is none).
		/// </summary>
		public void AddItems(LinkNode[] items)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<LinkNode[]>(AddItems), new object[] { items });
				return;
			}
			if (CurrentGroup == null)
			{
				CurrentGroup = NewGroup();
				groups.Add(CurrentGroup);
			}
			if (CurrentGroup.Document == null) CurrentGroup.Document = this;
			foreach (LinkNode item in items)
			{
				item.Page = CurrentGroup;
				item.OwnerContext = this;
				CurrentGroup.Items.Add(item);
				nodes.Add(item);
			}
			PageCount = groups.Count;
			if (Changed != null) Changed();
		}

		/// <summary>
		/// Changed nodes: a held node with the same key takes the node's record; one not held yet is
		/// added.
		/// </summary>
		public void UpdateItems(LinkNode[] items)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<LinkNode[]>(UpdateItems), new object[] { items });
				return;
			}
			List<LinkNode> added = new List<LinkNode>();
			foreach (LinkNode item in items)
			{
				LinkNode held = item.Key == null ? null : nodes.FirstOrDefault(d => d != item && d.Key == item.Key);
				if (held != null)
				{
					if (item.Entity != null) held.Entity = item.Entity;
					held.IsDirty = true;
				}
				else if (!nodes.Contains(item)) added.Add(item);
			}
			if (added.Count > 0) AddItems(added.ToArray());
			else if (Changed != null) Changed();
		}

		/// <summary>
		/// Pages are filled as nodes come in; a page needs no loading of its own.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			ShareGroup group = page as ShareGroup;
			if (group != null) group.IsLoaded = true;
		}

		/// <summary>
		/// Drops the filter: every held node is paged again.
		/// </summary>
		public void Flush()
		{
			Mode = null;
		}

		public IPageSource GetPage(int index)
		{
			return groups[index];
		}

		public IDocumentEntity[] GetDocuments()
		{
			return groups.SelectMany(g => g.Items).ToArray();
		}

		public IPageSource[] GetAllPages()
		{
			return groups.ToArray();
		}

		/// <summary>
		/// Takes the account system records the context hands over, as changed nodes.
		/// </summary>
		public void LoadRecords(RecordBase[] records)
		{
			UpdateItems(records.OfType<LinkRecord>().Select(d => new LinkNode(d)).ToArray());
		}

		/// <summary>
		/// A node's load is bracketed by these on its page's collection: while subscribed, the
		/// account system records a record set of the context loads (LinkSourceRequested) come in as
		/// changed nodes. The event is static, so the count makes the last unsubscribe detach it.
		/// </summary>
		private int subscriptions = 0;
		private LinkStore linkSource = null;

		public void SubscribeEvents()
		{
			if (linkSource == null) linkSource = new LinkStore((sender, items, setName) => LoadRecords(items.ToArray()));
			if (subscriptions++ == 0) FileSystemVShellDataContext.LinkSourceRequested += linkSource;
		}

		public void UnsubscribeEvents()
		{
			if (subscriptions == 0) return;
			if (--subscriptions == 0) FileSystemVShellDataContext.LinkSourceRequested -= linkSource;
		}

		/// <summary>
		/// With auto-save on, every node's key goes back into its record; either way the hub gets a
		/// fresh collection, as the other views put a fresh one of theirs.
		/// </summary>
		public void SetAutoSave(bool enabled)
		{
			if (enabled)
				foreach (LinkNode node in nodes)
					if (node.Entity != null) node.SyncKeyToEntity();
			FileSystemSyncView.ShareTree = new AccountSystemRefCollection();
		}
	}

	/// <summary>
	/// One page of an AccountSystemRefCollection: PageCount is its index, Items its LinkNode entries.
	/// </summary>
	public class ShareGroup : DependencyObject, IPageSource
	{
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(ShareGroup), new UIPropertyMetadata(0));

		private ObservableCollection<LinkNode> items = new ObservableCollection<LinkNode>();

		public int PageCount
		{
			get
			{
				if (!CheckAccess()) return (int)Dispatcher.Invoke((DispatcherOperationCallback)(v => GetValue(PageCountProperty)), new object[] { null });
				return (int)GetValue(PageCountProperty);
			}
			set { SetValue(PageCountProperty, value); }
		}

		public bool IsLoaded { get; set; }

		public AccountSystemRefCollection Document { get; set; }

		public ObservableCollection<LinkNode> Items
		{
			get { return items; }
		}

		public void LoadPages()
		{
			Items.Clear();
		}

		/// <summary>
		/// A snapshot of the page's nodes.
		/// </summary>
		public IDocumentEntity[] GetPages()
		{
			return Items.ToArray();
		}
	}
}
