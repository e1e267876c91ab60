namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The view side of one page of records: the paging settings and kinds that the view models read
	/// when they load a page, the documents they hand it, and the item notifications they send it.
	/// FileSystemSyncView.ViewFactory makes them; without a factory the view models make this plain
	/// one, whose notifications do nothing.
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

		public virtual void AddItem(object item)
		{
		}

		public virtual void RemoveItem(object item)
		{
		}

		public virtual void RemoveEntry(object entry)
		{
		}

		public virtual void RemoveRow(object row)
		{
		}

		public virtual void RefreshItem(object item)
		{
		}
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
}
