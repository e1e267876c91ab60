namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The folder entry's links as FileSystemViewModel's link view pages them once the hub is initialized: the
	/// entry's FolderLink rows that are FileFilterOption rows (NumberedRows), so that the view's edits reach the
	/// entry's own set; null empties the set, as the view model's Discard hands it. The hidden name the other
	/// view model reads (_1112710522) is this list.
	/// </summary>
	public partial class CacheItem
	{
		public new EntitySet<FileFilterOption> FolderLinks { get { return NumberedRows.Of<FolderLink, FileFilterOption>(base.FolderLinks); } set { if (value == null) base.FolderLinks = null; else base.FolderLinks.Assign(value); } }
	}
}
