namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The folder's key (FolderID, Name) under the names the document pager (005's DocumentPager) caches its
	/// items by.
	/// </summary>
	public abstract partial class FileEntity
	{
		public string Id { get { return Name; } }
		public string Label { get { return Name; } }
	}
}
