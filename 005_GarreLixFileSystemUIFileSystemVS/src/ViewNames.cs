namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// Members of these views that their callers name otherwise than the views' files: each is the
	// member named beside it, under the caller's name.

	public partial class AudioStreamViewModel
	{
		/// <summary>
		/// The window size (PageWindow), as the image file rows (FileItemDto) read it.
		/// </summary>
		public int PageIndex { get { return PageWindow; } set { PageWindow = value; } }

		/// <summary>
		/// The rows open and close the view around a load; as in the family's other views
		/// (Activate/Deactivate), it has nothing to hold in between.
		/// </summary>
		public void OnActivated() { }
		public void OnDeactivated() { }
	}

	public partial class AudioColumns
	{
		/// <summary>
		/// The list items' brackets around a load, the view's Initialize and Shutdown.
		/// </summary>
		public void AttachContextHandlers() { Initialize(); }
		public void DetachContextHandlers() { Shutdown(); }
	}

	public partial class CustomImageHandler
	{
		/// <summary>
		/// The shared filter CurrentFilter reads and sets: the static currentFilter.
		/// </summary>
		private static FilterExpression __1339079389 { get { return currentFilter; } set { currentFilter = value; } }

		/// <summary>
		/// The hub's change entry points, NotifyItemsChanged.
		/// </summary>
		public void UpdateItems(FileItem6[] items) { NotifyItemsChanged(items); }
		public void ApplyItemChanges(FileItem6[] items) { NotifyItemsChanged(items); }

		public abstract partial class QuerySource<ItemType>
		{
			/// <summary>
			/// The view sets its query on the source under this name: ReapplyQuery.
			/// </summary>
			public void ApplyQuery(FilterExpression filter) { ReapplyQuery(filter); }
		}
	}

	public partial class FileSearchQueries
	{
		/// <summary>
		/// The window pages and the locked window move, as the file handler wrappers (FileChangeWrapper)
		/// call them; the hub's change entry point, NotifyItemsChanged.
		/// </summary>
		public IPageSource[] GetSelectedPages() { return GetWindowPages(); }
		public int LoadRange(int count, out bool ok) { return MoveLoadedWindow(count, out ok); }
		public void UpdateItems(FileItem2[] items) { NotifyItemsChanged(items); }

		/// <summary>
		/// RefreshPages clears the loaded pages (ClearPages), as the family's other views name it; the
		/// group enumeration loads the next window as GetWindowPages does (MoveLoadedWindow).
		/// </summary>
		public void RefreshPages() { ClearPages(); }
		private void LoadPage(int count, out bool ok) { MoveLoadedWindow(count, out ok); }
	}

	public partial class FileFilterCatalog
	{
		public abstract partial class ColumnFilterBase
		{
			/// <summary>
			/// The catalog's sources parse key text into their filter root under this name (ParseCriteria).
			/// </summary>
			protected FilterExpression ParseExpression(FilterExpression root, string text) { return ParseCriteria(root, text); }
		}
	}

	public partial class ColumnEntry2
	{
		/// <summary>
		/// The domain's first two columns after its key, under the hidden names ItemListModel sorts its
		/// entries by: StorageID (Code) and ParentID (the record's Path), as DataRecord7 lists them.
		/// </summary>
		public string _904802850 { get { return Code; } }
		public string _1271614141 { get { return entity == null ? null : entity.Path; } }
	}

	public partial class ImageFilterNode
	{
		/// <summary>
		/// The type of the records the node filters (the base's dataEntityType), under the name the image
		/// info filter (FileInfoFilter) sets it by.
		/// </summary>
		protected System.Type dataType { get { return dataEntityType; } set { dataEntityType = value; } }
	}
}
