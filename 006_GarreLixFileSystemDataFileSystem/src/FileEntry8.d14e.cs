namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The marks that the image's item view model (005's FileItemViewModel) keeps on the record: whether it has
	/// read the file name, thumbnail and extension from the record yet, and the sync view's pin mark (a pinned
	/// record keeps the one view item of its key). No column holds them.
	/// </summary>
	public partial class FileEntry8
	{
		private bool fileNameLoaded;
		private bool thumbnailLoaded;
		private bool extensionLoaded;
		private bool isPinned;

		public bool FileNameLoaded { get { return this.fileNameLoaded; } set { this.fileNameLoaded = value; } }
		public bool ThumbnailLoaded { get { return this.thumbnailLoaded; } set { this.thumbnailLoaded = value; } }
		public bool ExtensionLoaded { get { return this.extensionLoaded; } set { this.extensionLoaded = value; } }
		public bool IsPinned { get { return this.isPinned; } set { this.isPinned = value; } }
	}
}
