namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The listing item's flags under the names its factory (Create) and record binding use: CanSave is the
	/// pinned flag its view reads (IsPinned), CanEdit whether its page may edit it, IsRefreshing true from
	/// Create until the first record is bound (our choice: plain flags, as the item holds no other).
	/// </summary>
	public partial class FolderListingItem
	{
		public bool CanEdit { get; set; }

		public bool CanSave { get { return IsPinned; } set { IsPinned = value; } }

		public bool IsRefreshing { get; set; }
	}
}
