namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	/// <summary>
	/// What the file browser (FileBrowserViewModel.AddItems) keeps on its items, as the other pagers keep it
	/// on theirs: an item whose record is pinned (IsDetached) is held once by its record's key in the item
	/// cache and only takes a later item's record (Data); any other one is staged with the browser's query
	/// (Table, the item's Repository).
	/// </summary>
	public partial class ShareEntryChangeRecord
	{
		public bool IsDetached { get { return Entity != null && Entity.IsPinned; } }
		public string Key { get { return Entity != null ? Entity.Key : FileId; } }
		public ShareInfoB Data { get { return Entity; } }
		public FileBrowserViewModel.QueryBase Table { get { return Repository; } set { Repository = value; } }
	}
}
