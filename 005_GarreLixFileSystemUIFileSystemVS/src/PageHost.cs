using System.Collections.ObjectModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The view side of one page of records: the paging settings and kinds that the view models read
	/// when they load a page, the documents they hand it, and the items they notify it of (added,
	/// changed, removed, selected), which it keeps in Items. FileSystemSyncView.ViewFactory makes
	/// them (a host that shows the pages hands in its own kind); without a factory the view models
	/// make this plain one.
	/// </summary>
	public class PageHost
	{
		public int PageSize { get; set; }
		public int PageIndex { get; set; }
		public int CurrentPageIndex { get; set; }
		public int PageWindow { get; set; }
		public int PageWindowSize { get; set; }
		public int WindowSize { get; set; }
		public int PrefetchCount { get; set; }
		public int MaxCount { get; set; }
		public int MinPageItems { get; set; }
		public int MinimumRows { get; set; }
		public int MinGroups { get; set; }
		public int ViewportPages { get; set; }
		public int VisiblePageCount { get; set; }
		public int BlockSize { get; set; }
		public int _1032660142 { get; set; }
		public int __2107222399 { get; set; }

		public IPagedDocument DataSource { get; set; }
		public IPagedDocument Source { get; set; }
		public IPagedDocument PagedSource { get; set; }
		public IPagedDocument PagedDocument { get; set; }
		public IPagedDocument SourceSet { get; set; }
		public IPagedDocument CurrentSet { get; set; }
		public IPagedDocument CurrentSource { get; set; }
		public IPagedDocument OriginalSource { get; set; }
		public IPagedDocument ActiveSource { get; set; }
		public IPagedDocument CurrentDocument { get; set; }
		public IPagedDocument PageSource { get; set; }
		public IPagedDocument ItemsSource { get; set; }
		public IPagedDocument Table { get; set; }
		public IPagedDocument View { get; set; }
		public IPagedDocument __1583061360 { get; set; }

		public RecordKind Kind { get; set; }
		public RecordKind SourceKind { get; set; }
		public RecordKind TargetKind { get; set; }
		public RecordKind ItemKind { get; set; }
		public RecordKind GroupKind { get; set; }
		public RecordKind EntityKind { get; set; }
		public RecordKind ChildKind { get; set; }
		public RecordKind DefaultKind { get; set; }
		public RecordKind SetKind { get; set; }
		public RecordKind _342056737 { get; set; }
		public RecordKind __45953973 { get; set; }

		public string Identifier { get; set; }
		public string Name { get; set; }
		public string Title { get; set; }
		public string TableName { get; set; }
		public string MemberName { get; set; }
		public string __1601966735 { get; set; }

		public bool IsLoaded { get; set; }
		public bool IsAttached { get; set; }
		public bool IsActive { get; set; }
		public bool IsVisible { get; set; }
		public bool IsReady { get; set; }
		public bool IsLive { get; set; }
		public bool IsDefault { get; set; }
		public bool IsExpanded { get; set; }
		public bool IsSelected { get; set; }
		public bool IsDynamic { get; set; }
		public bool _1154576520 { get; set; }

		public bool IsEditable { get; set; }
		public bool IsRequired { get; set; }
		public bool IsDisplayed { get; set; }
		public bool IsAlive { get; set; }
		public bool IsIntermediate { get; set; }
		public bool __1753194499 { get; set; }
		public RecordKind ContentKind { get; set; }
		public RecordKind RelationKind { get; set; }
		public RecordKind DataKind { get; set; }
		public RecordKind ParentKind { get; set; }
		public RecordKind BaseKind { get; set; }
		public string Caption { get; set; }

		/// <summary>
		/// The page the host shows now, which the views hand their changed items to.
		/// </summary>
		public ChildView CurrentPage { get; set; }

		public ChildView ActivePage { get { return CurrentPage; } set { CurrentPage = value; } }
		public ChildView ParentPage { get { return CurrentPage; } set { CurrentPage = value; } }
		public ChildView TargetPage { get { return CurrentPage; } set { CurrentPage = value; } }
		public ChildView OpenPage { get { return CurrentPage; } set { CurrentPage = value; } }
		public ChildView CurrentPageBlock { get { return CurrentPage; } set { CurrentPage = value; } }
		public ChildView CurrentCategory { get { return CurrentPage; } set { CurrentPage = value; } }
		public ChildView ActiveGroup { get { return CurrentPage; } set { CurrentPage = value; } }
		public ChildView _188929966 { get { return CurrentPage; } set { CurrentPage = value; } }

		/// <summary>
		/// The items on the page and the one the views last selected.
		/// </summary>
		public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();
		public object SelectedItem { get; set; }

		public virtual void AddItem(object item)
		{
			if (!Items.Contains(item)) Items.Add(item);
		}

		/// <summary>
		/// An added item comes onto the page; a changed one that is on it is put back in its place,
		/// so that the page shows it anew.
		/// </summary>
		public virtual void AddItem(object item, bool added, bool modified)
		{
			if (added) AddItem(item);
			else if (modified) RefreshItem(item);
		}

		public virtual void RefreshItem(object item)
		{
			int index = Items.IndexOf(item);
			if (index >= 0) Items[index] = item;
		}

		public virtual void RemoveItem(object item)
		{
			Items.Remove(item);
			if (Equals(SelectedItem, item)) SelectedItem = null;
		}

		public virtual void SelectItem(object item)
		{
			SelectedItem = item;
		}

		// The notifications under the families' names.
		public void UpdateItem(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void ApplyChange(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void NotifyChange(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void OnEntryChanged(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void Refresh(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void _738477377(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void ApplyItemChange(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void OnItemChanged(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void NotifyChanged(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void UpdateRow(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void CommitItem(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void RefreshItem(object item, bool added, bool modified) { AddItem(item, added, modified); }
		public void UpdateItem(object item) { RefreshItem(item); }

		public void ensureItemAtPage(object item, bool added, bool deleted)
		{
			if (added) AddItem(item);
			else if (deleted) RemoveItem(item);
		}

		public void refreshItemAtPage(object item) { RefreshItem(item); }
		public void RemoveEntry(object item) { RemoveItem(item); }
		public void RemoveRow(object item) { RemoveItem(item); }
		public void RemoveRecord(object item) { RemoveItem(item); }
		public void OnItemRemoved(object item) { RemoveItem(item); }
		public void OnEntryRemoved(object item) { RemoveItem(item); }
		public void NotifyRemoved(object item) { RemoveItem(item); }
		public void _1890302938(object item) { RemoveItem(item); }
	}

	/// <summary>
	/// A page shown inside another one (a group's page), with its place in the parent's window.
	/// </summary>
	public class ChildView : PageHost
	{
		public int WindowOffset { get; set; }
		public int ItemsPerPage { get; set; }
		public bool IsLast { get; set; }
		public IPagedDocument Pager { get; set; }
	}

	/// <summary>
	/// What a host hands in (FileSystemSyncView.ViewFactory) to have its own pages made.
	/// </summary>
	public class PageHostFactory
	{
		/// <summary>
		/// The factory the hub hands out as its ViewFactory; kept here, so that the UI layer's set maker can ask for
		/// it without setting up the hub (whose WPF members need PresentationCore).
		/// </summary>
		internal static PageHostFactory Current;

		public virtual PageHost Create()
		{
			return new PageHost();
		}

		public PageHost CreateNew()
		{
			return Create();
		}

		public PageHost _1730369528()
		{
			return Create();
		}
	}

	/// <summary>
	/// What a host hands in (FileSystemSyncView.ChildViewFactory) to have its own child pages made.
	/// </summary>
	public class ChildViewSource
	{
		public virtual ChildView Create()
		{
			return new ChildView();
		}
	}

	/// <summary>
	/// The paged document under the name FileListView3's pieces give it.
	/// </summary>
	public interface IFileListView : IPagedDocument
	{
	}
}
