namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What FolderPager keeps on its items: the commit flags (submitted: IsHidden; pinned: in the pager's
	/// item cache; deleted; changed from a record change: IsRemote), its key (the record's AssocID, the key
	/// the pager caches its items by), its display mode (its Mode), its page, and, shared by all items,
	/// whether any changed since the last commit.
	/// </summary>
	public partial class FileItem14
	{
		private bool _isHidden;

		public static bool HasUnsavedChanges { get; set; }

		public string Id { get { return _entity == null ? null : _entity.__661386167; } }
		public ContentMode DisplayMode { get { return Mode; } set { Mode = value; } }
		public FileListView5 page { get { return Page; } set { Page = value; } }
		public bool IsPinned { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsRemote { get; set; }

		/// <summary>
		/// Copies the item's edited values into its record before the pager inserts the record.
		/// </summary>
		public void PrepareSave()
		{
			if (_entity != null) CopyValuesToRecord();
		}
	}
}
